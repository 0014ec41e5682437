/*
 * Writes one semicolon-separated row per competitor for the selected categories into a text file.
 * PrintSplitsbrowserCSV replaces any old file and writes a header line, whose layout depends on
 * the splits flag. It then gives categories and courses running numbers in order of first
 * appearance. For each category it sorts the lists and prepares split times, then hands each list
 * to PrintPersons. PrintPersons decides once per list whether times are shown and passes each
 * printable person to PrintPerson. PrintPerson resolves the course and position, and
 * PrintSplitsbrowserPerson builds the row in header order. If anything fails, the partial file is
 * closed and deleted and the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using static ObriRio.DataAccessLayer.Competition;

namespace ObriRio.PrintingEngine {
    /// <summary>
    /// Print Class for Splitsbrowser export.
    /// </summary>
    internal class Splitsbrowser : PrintHandler {
        #region constructor

        /// <summary>
        /// Print Handler Constructor
        /// </summary>
        /// <param name="printEngine">The Print Engine</param>
        /// <param name="db">The competition database.</param>
        /// <param name="printMedia">The Print Media</param>
        /// <param name="languageCode">The language</param>
        /// <param name="applicationStartupPath">The search path for the license file</param>
        /// <param name="clubs">The clubs</param>
        /// <param name="printLayouts">The Print Layout.</param>
        /// <param name="timingAccuracy">The Timing Accuracy</param>
        public Splitsbrowser(PrintEngine printEngine, CompetitionDatabase db, PrintMedias printMedia, string languageCode, string applicationStartupPath, Dictionary<string, string> clubs, Dictionary<string, Dictionary<int, int[]>> printLayouts, TimingAccuracy timingAccuracy)
            : base(printEngine, db, printMedia, languageCode, applicationStartupPath, clubs, printLayouts, timingAccuracy, false) {
        }

        #endregion constructor
        
        #region public methods
        /// <summary>
        /// Print Categories
        /// </summary>
        public int PrintSplitsbrowserCSV(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults, bool splits) {
            // remove existing file
            try {
                // File.Delete does not fail for a missing file, and any other failure is ignored
                // here. The stream below opens in Append mode, so this delete is what keeps rows
                // from an earlier export out of the new file.
                File.Delete(filePath);
            } catch {
            }

            // The writers are declared outside the try block so that the catch block can close
            // them. If opening fails they are still null there, and the exception thrown by Close
            // is swallowed by the inner catch.
            FileStream fileStream = null;
            StreamWriter file = null;

            try {
                // Append on a just-deleted path creates an empty file. FileShare.ReadWrite lets
                // other processes open the file while rows are being written.
                fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                // On .NET Framework, Encoding.Default is the system ANSI code page, so names with
                // accents are written in that code page, not in UTF-8.
                file = new StreamWriter(fileStream, System.Text.Encoding.Default);
                if (splits) {
                    // In split mode the header adds Start punch, Finish punch and ten
                    // Control/Punch pairs, ending in a placeholder. Rows carry as many pairs as
                    // the punch data returns, which may be more or fewer than ten.
                    file.WriteLine("Stno;Chip;Database Id;Surname;First name;YB;S;Block;nc;" +
                        "Start;Finish;Time;Classifier;Club no.;Cl.name;City;Nat;Cl. no.;Short;Long;" +
                        "Num1;Num2;Num3;Text1;Text2;Text3;Adr. name;Street;Line2;Zip;City;Phone;Fax;EMail;" +
                        "Id/Club;Rented;Start fee;Paid;Course no.;Course;km;m;Course controls;Pl;Start punch;Finish punch;" +
                        "Control1;Punch1;Control2;Punch2;Control3;Punch3;Control4;Punch4;Control5;Punch5;Control6;Punch6;" +
                        "Control7;Punch7;Control8;Punch8;Control9;Punch9;Control10;Punch10;(may be more) ...");
                }
                else {
                    // Without splits the header stops at Pl, and rows end at the same column
                    // because no punch list is passed down.
                    file.WriteLine("Stno;Chip;Database Id;Surname;First name;YB;S;Block;nc;" +
                        "Start;Finish;Time;Classifier;Club no.;Cl.name;City;Nat;Cl. no.;Short;Long;" +
                        "Num1;Num2;Num3;Text1;Text2;Text3;Adr. name;Street;Line2;Zip;City;Phone;Fax;EMail;" +
                        "Id/Club;Rented;Start fee;Paid;Course no.;Course;km;m;Course controls;Pl;");
                }

                // Keyed by the CategoryPrints object itself, so a selection listed twice in
                // catsToPrint keeps the number from its first appearance, as judged by that type's
                // equality.
                Dictionary<CategoryPrints, int> categoryNos = new Dictionary<CategoryPrints, int>();
                Dictionary<int, int> courseNos = new Dictionary<int, int>();
                // Numbering starts at 1 because rows use course number 0 when no course can be
                // resolved.
                int categoryNo = 1;
                int courseNo = 1;
                /* first make categoryNumbers and courseNumbers */
                foreach (CategoryPrints categoryPrints in catsToPrint) {
                    // Example: with catsToPrint = [A, B], where A has courses {10, 12} and B has
                    // {12, 7}, A gets 1 and B gets 2. Course 10 gets 1, 12 gets 2 and 7 gets 3,
                    // because course 12 is numbered only once.
                    if (!categoryNos.ContainsKey(categoryPrints)) {
                        categoryNos.Add(categoryPrints, categoryNo);
                        categoryNo++;
                    }

                    int[] courseIds = categoryPrints.GetCourseIds();
                    // A category with no course ids adds nothing. Its competitors then get course
                    // number 0 unless their own course was numbered by another category.
                    if (courseIds != null && courseIds.Length > 0) {
                        foreach (int courseId in courseIds) {
                            if (!courseNos.ContainsKey(courseId)) {
                                courseNos.Add(courseId, courseNo);
                                courseNo++;
                            }
                        }
                    }
                }

                // All numbers are assigned before any row is written. A category listed twice is
                // exported twice, with the same category number both times.
                foreach (CategoryPrints cc in catsToPrint) {
                    // Must run before the lists are copied below, so that rows follow the order
                    // and split data set up here.
                    cc.SortLists(false, !includeOutsidersInResults);
                    cc.PrepareSplitTimes(true, includeOutsidersInResults);
                    // Each list is copied, so PrintPersons works on a snapshot. In split mode only
                    // the OK list is written. Otherwise the disqualified, did-not-finish and
                    // did-not-start lists follow in that order.
                    PrintPersons(new List<Person>(cc.OK), cc, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                    if (!splits) {
                        PrintPersons(new List<Person>(cc.Disqualified), cc, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                        PrintPersons(new List<Person>(cc.DidNotFinish), cc, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                        PrintPersons(new List<Person>(cc.DidNotStart), cc, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                    }
                }

                try {
                    // Closing the writer flushes buffered rows to disk. Errors while closing are
                    // swallowed, so the method still returns normally.
                    file.Close();
                    fileStream.Close();
                }
                catch {
                }
            }
            catch {
                // With an empty path no file was opened, so the cleanup is skipped. Otherwise the
                // half-written file is closed and removed before the error is passed on.
                if (filePath != "") {
                    try {
                        file.Close();
                        fileStream.Close();
                    }
                    catch {
                    }
                    try {
                        File.Delete(filePath);
                    }
                    catch {
                    }
                }
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }

            // The method returns 0 whenever it returns; failures are reported only as exceptions.
            return 0;
        }

        /// <summary>
        /// Start and finish times are decided for the whole list, not per person. Within one
        /// category, the OK list may therefore show times while the did-not-start list, where no
        /// one has a start time, shows none.
        /// </summary>
        private void PrintPersons(List<Person> persons, CategoryPrints cp, Dictionary<CategoryPrints, int> categoryNos, Dictionary<int, int> courseNos, bool splits, bool includeOutsidersInResults, StreamWriter file) {
            bool categoryHasStartTimes = false;

            /* Category should have start times anyway since SI has no real timing. Let starttimes be used */
            if (cp.TimingType == 1) {
                // Timing type 1 turns start times on for the list even if every StartTime is null.
                categoryHasStartTimes = true;
            }
            else {
                // check if all zero
                foreach (Person p in persons) {
                    // A single non-null start time is enough to enable times for the whole list,
                    // and the loop stops at the first one. An empty list leaves the flag false.
                    if (p.StartTime != null) {
                        categoryHasStartTimes = true;
                        break;
                    }
                }
            }

            foreach (Person p in persons) {
                /* Do not print outsiders for a category if configured */
                if (p.Outsider <= 0 || includeOutsidersInResults) {
                    // Outsider values of 0 or less count as regular competitors. Persons with a
                    // positive value are written only when includeOutsidersInResults is set.
                    string text = PrintPerson(p, cp, categoryNos, courseNos, splits, includeOutsidersInResults, categoryHasStartTimes);
                    PrintToFile(file, text);
                }
            }
        }

        /// <summary>
        /// The person's own course is used when CourseId is positive. Otherwise the category's
        /// course is used only if the category has exactly one. Example: CourseId 0 and course ids
        /// [7], with 7 numbered 3, gives course number 3 and course 7's name, length, climb and
        /// control count. With two course ids, the course fields stay 0 and empty.
        /// </summary>
        private string PrintPerson(Person p, CategoryPrints cp, Dictionary<CategoryPrints, int> categoryNos, Dictionary<int, int> courseNos, bool splits, bool includeOutsidersInResults, bool categoryHasStartTimes) {
            int courseNo = 0, climb = 0, courseControlsCount = 0;
            double courseLength = 0;
            string courseName = "";

            if (p.CourseId > 0) {
                // A course missing from courseNos keeps number 0, but its name, length, climb and
                // control count can still be filled from the course data.
                if (courseNos.ContainsKey(p.CourseId)) {
                    courseNo = courseNos[p.CourseId];
                }

                CourseData cd = cp.GetCourseData(p.CourseId);
                if (cd != null) {
                    courseName = cd.Name;
                    courseLength = cd.Length;
                    climb = cd.Climb;
                    courseControlsCount = cd.ControlPointsCount;
                }
            }
            else {
                int[] courseIds = cp.GetCourseIds();
                if (courseIds != null && courseIds.Length == 1) {
                    /* if only one*/
                    if (courseNos.ContainsKey(courseIds[0])) {
                        courseNo = courseNos[courseIds[0]];
                    }
                    CourseData cd = cp.GetCourseData(courseIds[0]);
                    if (cd != null) {
                        courseName = cd.Name;
                        courseLength = cd.Length;
                        climb = cd.Climb;
                        courseControlsCount = cd.ControlPointsCount;
                    }
                }
            }

            // A null list tells PrintSplitsbrowserPerson to leave out all punch columns, which
            // matches the shorter header.
            List<string[]> punches = null;
            if (splits) {
                punches = cp.GetPersonsPunchData(p);
            }

            // A position of 0 or less later produces an empty Pl field.
            int pos = cp.GetPersonPosition(p, includeOutsidersInResults, true);
            // The lookup of categoryNos[cp] always succeeds, because cp is always an entry of
            // catsToPrint and every entry was numbered before printing began.
            return PrintSplitsbrowserPerson(p, cp, categoryNos[cp], courseNo, courseName, courseLength, climb, courseControlsCount, pos, punches, includeOutsidersInResults, categoryHasStartTimes);
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Fields are appended in exactly the column order of the header line. Adding or removing
        /// one shifts every later column, so both places must change together.
        /// </summary>
        private string PrintSplitsbrowserPerson(Person p, CategoryPrints cp, int categoryNo, int courseNo, string courseName, double courseLength, int climb, int courseControlsCount, int position, List<string[]> controls, bool includeOutsidersInResults, bool categoryHasStartTimes) {
            string str = "";
            TimeSpan diff = TimeSpan.Zero;
            
            RunnerRegisterPerson rrp = null;
            // The runner register lookup is done only when licenseDb is set. Without it, names
            // come from the entry's own name, and the club number and city fall back to their
            // defaults.
            if (licenseDb != null) {
                rrp = licenseDb.SearchPerson(p.License);
            }

            RunnerRegisterClub rrc = null;
            if (licenseDb != null && p.Club.Length > 0) {
                RunnerRegisterClub[] rrcs = licenseDb.SearchClubs(p.Club, false);
                // Only a single club match is used. No match or several matches leave rrc null,
                // which gives club number 0 and an empty city.
                if (rrcs != null && rrcs.Length == 1) {
                    rrc = rrcs[0];
                }
            }

            string delimiter = ";";

            // Stno - competition number
            str = p.CompNo.ToString() + delimiter;

            // Chip - card number
            str += p.CardNo.ToString() + delimiter;

            // DB Id = license number
            if (p.License <= 0) {
                // A license number of 0 or less is written as an empty quoted field.
                str += "\"" + "" + "\"" + delimiter;
            }
            else {
                str += "\"" + p.License.ToString() + "\"" + delimiter;
            }

            // surname
            if (rrp != null) {
                // Names from the register take precedence over the entry's name, and the surname
                // is upper-cased in both branches.
                str += rrp.Surname.ToUpper() + delimiter;
                str += rrp.Firstname + delimiter;
            }
            else {
                str += Utilities.GetFamilyName(p.Name).ToUpper() + delimiter;
                str += Utilities.GetGivenName(p.Name) + delimiter;
            }

            // YB (year of birth)
            if (p.BirthYear.ToString().Length == 4) {
                // Only a four-digit year is shortened, for example 1987 becomes "87". Any other
                // value, such as 0, falls back to the register's year and then to an empty field.
                str += p.BirthYear.ToString().Substring(2) + delimiter;
            }
            else {
                if (rrp != null && rrp.BirthYear.ToString().Length == 4) {
                    str += rrp.BirthYear.ToString().Substring(2) + delimiter;
                } else {
                    str += delimiter;
                }
            }

            // S (sex)
            if (cp.CategoryGender == 1) {
                // Category gender 1 writes M, 2 writes F, and any other value leaves the field
                // empty.
                str += "M" + delimiter;
            }
            else if (cp.CategoryGender == 2) {
                str += "F" + delimiter;
            }
            else {
                str += delimiter; // Both
            }

            // Block (empty)
            str += delimiter;

            // nc (non-competitive run) - excluded from results
            if (p.Outsider > 0 && !includeOutsidersInResults) {
                // Outsiders are filtered out in PrintPersons unless includeOutsidersInResults is
                // set, so rows reaching this point write 0 here.
                str += "1" + delimiter;
            }
            else {
                str += "0" + delimiter;
            }

            // Start = starttime
            string st = "";
            string ft = "";
            // Start and finish stay empty unless the checking status is 1 and the list has start
            // times. st and ft are kept in variables because they are written again as the start
            // and finish punch columns.
            if (p.CheckingStatus != 1 || !categoryHasStartTimes) {
                /* No real competition result. */
                st = "";
                ft = "";
                str += st + delimiter;
                str += ft + delimiter;
            }
            else {
                st = "";
                if (p.StartTime != null) {
                    // A missing start time writes an empty Start field, but the finish time is
                    // still attempted below.
                    st = p.StartTime.ToString();
                }
                str += st + delimiter;

                /* If the competitor does not have a starttime, then don't compute a finishtime. */
                /* If no starttime then the competition must not be a timed competition. */
                if (CalculationsHandler.CalculateFinishTime(p.ResultTime, p.StartTime, out diff, timingAccuracy)) {
                    // CalculateFinishTime fills diff through its ref parameter. When it returns
                    // false, ft stays empty. TimeSpan.ToString uses the constant format, for
                    // example 01:02:03, adding a day part or fraction only when one is present.
                    ft = diff.ToString();
                }
                str += ft + delimiter;
            }

            // Time = normalized time (result).
            if (p.CheckingStatus == 1) {
                // The result is first converted from the competition's timing accuracy to
                // thousandths of a second, because that is the unit passed to the formatter.
                int resultTime = CalculationsHandler.ConvertTime(p.ResultTime, timingAccuracy, Competition.TimingAccuracy.Second);
                str += Utilities.GetTimeFromSecondsWithColonDelimiter(resultTime, true, true) + delimiter;
            }
            else {
                str += delimiter;
            }

            // Classifier: 0=OK, 1=MP, 2=NC, 3=DNF
            // In QuickEvent Did Not Finished and Disqualified have the same Checking Status.
            // Hence exporting a DNF it will become disqualified.
            if (p.CheckingStatus == 1) {
                // Checking status maps as follows: 1 gives 0, 2 or 4 gives 3, 3 gives 2, and every
                // other value, including 0, gives 1.
                str += "0" + delimiter;
            } else if (p.CheckingStatus == 2 || p.CheckingStatus == 4) {
                str += "3" + delimiter;
            } else if (p.CheckingStatus == 3) {
                str += "2" + delimiter;
            } else {
                str += "1" + delimiter;
            }

            // Club no.
            if (rrc != null && rrc.ClubId > 0) {
                // A register club with an id of 0 or less is written as 0, the same as an unknown
                // club.
                str += rrc.ClubId.ToString() + delimiter;
            }
            else {
                str += "0" + delimiter;
            }

            // Cl. name
            str += "\"" + p.Club + "\"" + delimiter;

            // City
            if (rrc != null && rrc.FullName.Trim().Contains(" ") && rrc.Country == "Fra") {
                // A city is written only for register clubs with country "Fra" whose full name
                // contains a space. It is the text from the first space onward, leading space
                // included, so "ABC Paris" gives " Paris".
                str += "\"" + rrc.FullName.Substring(rrc.FullName.IndexOf(" ")) + "\"" + delimiter;
            }
            else {
                str += "\"\"" + delimiter;
            }

            // Nat
            str += "\"\"" + delimiter;

            // Cl. no.
            str += categoryNo.ToString() + delimiter;

            // Short = short name Category.
            str += cp.Name + delimiter;

            // Long = short name Category.
            str += cp.Name + delimiter;

            // Num1
            str += delimiter;

            // Num2
            str += delimiter;

            // Num3
            str += delimiter;

            // Text1
            str += "\"\"" + delimiter;

            // Text2
            str += "\"\"" + delimiter; 

            // Text3
            str += "\"\"" + delimiter;

            // Adr. name
            str += "\"\"" + delimiter;

            // Street
            str += "\"\"" + delimiter;

            // Line2
            str += "\"\"" + delimiter;

            // Zip
            str += "\"\"" + delimiter;

            // City
            str += "\"\"" + delimiter;

            // Phone
            str += "\"\"" + delimiter;

            // Fax
            str += "\"\"" + delimiter;

            // EMail
            str += "\"\"" + delimiter;

            // Id/Club
            str += "\"\"" + delimiter;

            // Rented
            if (p.LoanCard) {
                // A loaned card writes 1 and an owned card writes 0.
                str += "1" + delimiter;
            }
            else {
                str += "0" + delimiter;
            }

            // Start fee
            if (p.LateRegistered) {
                // The fee is formatted with the current culture, and every '.' is then turned into
                // ','. A late fee of 12.5 therefore gives "12,50" whether the culture uses a point
                // or a comma.
                str += String.Format("\"{0:0.00}\"{1}", cp.LateFee, delimiter).Replace(".", ",");
            }
            else {
                str += String.Format("\"{0:0.00}\"{1}", cp.Fee, delimiter).Replace(".", ",");
            }

            // Paid (empty)
            str += "0" + delimiter;

            // Course no.
            str += courseNo.ToString() + delimiter;

            // Course name
            str += "\"" + courseName + "\"" + delimiter;

            // km =  Length of track in kilometers.
            str += String.Format("\"{0:0.0}\"{1}", courseLength, delimiter).Replace(",", ".");

            // m = Climbing in meters.
            str += climb.ToString() + delimiter;

            // Controls
            str += courseControlsCount.ToString() + delimiter;

            // Pl =  rank the competitor for particular category.
            if (position > 0) {
                // Only positive positions are written; 0 or less leaves Pl empty.
                str += position.ToString() + delimiter;
            }
            else {
                str += delimiter;
            }

            // start punch
            if (controls != null) {
                // These reuse the values written to the Start and Finish columns, so they are
                // empty whenever those columns are.
                str += st + delimiter;
                str += ft + delimiter;

                // Control x,Punch x
                foreach (string[] s in controls) {
                    // Each punch entry must have at least two elements: the control first and the
                    // punch second. One pair of columns is written per entry.
                    str += s[0]  + delimiter;
                    str += s[1]  + delimiter;
                }
            }

            // The row ends with a delimiter and has no line terminator; writing it is left to
            // PrintToFile.
            return str;
        }
        #endregion private methods

    }
}
