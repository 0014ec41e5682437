/*
 * Writes a semicolon-separated results file for the listed categories, optionally with split
 * columns. PrintSplitsbrowserCSV deletes any old file and writes a fixed header row. It then
 * numbers categories and courses in first-seen order across all categories, and for each category
 * sorts lists and prepares split times before writing lines. Each line comes from PrintPersons,
 * which picks which persons to write; PrintPerson, which resolves course and punch data; and
 * PrintSplitsbrowserPerson, which builds the fields in header order. Name, birth year and club
 * data are taken from the inherited licenseDb when available. In splits mode only the OK list is
 * written, otherwise the disqualified, did-not-finish and did-not-start lists follow. On failure
 * the partial file is closed, deleted, and the exception rethrown.
 */
namespace ObriRio.PrintingEngine
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using ObriRio.CalculationManager;
    using ObriRio.DataAccessLayer;
    using ObriRio.UtilityClasses;
    using ObriRio.CommunicationClasses;

    using System.IO;

    /// <summary>
    /// Derives from PrintHandler and relies on its inherited licenseDb, timingAccuracy and
    /// PrintToFile members.
    /// </summary>
    internal class Splitsbrowser : PrintHandler
    {
        public Splitsbrowser(
            PrintEngine printEngine,
            CompetitionDatabase db,
            PrintMedias printMedia,
            string languageCode,
            string applicationStartupPath,
            Dictionary<string, string> clubs,
            Dictionary<string, Dictionary<int, int[]>> printLayouts,
            Competition.TimingAccuracy timingAccuracy)
            : base(
                  printEngine,
                  db,
                  printMedia,
                  languageCode,
                  applicationStartupPath,
                  clubs,
                  printLayouts,
                  timingAccuracy)
        {
        }

        /// <summary>
        /// Returns 0 on success. Every failure after the first delete attempt is rethrown, not
        /// reported through the return value.
        /// </summary>
        public int PrintSplitsbrowserCSV(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults, bool splits)
        {
            try
            {
                // The file is later opened in Append mode, so an old file must be removed first or
                // the new rows would follow its contents. Errors from the delete are ignored.
                File.Delete(filePath);
            }
            catch
            { }

            FileStream fs = null;
            StreamWriter file = null;
            try
            {
                fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                file = new StreamWriter(fs, Encoding.Default);

                // The splits header adds start punch, finish punch and numbered control/punch
                // pairs. The matching values are added at the end of each line only when punch
                // data was fetched.
                if (splits)
                {
                    file.WriteLine("Stno;Chip;Database Id;Surname;First name;YB;S;Block;nc;Start;Finish;Time;Classifier;Club no.;Cl.name;City;Nat;Cl. no.;Short;Long;Num1;Num2;Num3;Text1;Text2;Text3;Adr. name;Street;Line2;Zip;City;Phone;Fax;EMail;Id/Club;Rented;Start fee;Paid;Course no.;Course;km;m;Course controls;Pl;Start punch;Finish punch;Control1;Punch1;Control2;Punch2;Control3;Punch3;Control4;Punch4;Control5;Punch5;Control6;Punch6;Control7;Punch7;Control8;Punch8;Control9;Punch9;Control10;Punch10;(may be more) ...");
                }
                else
                {
                    file.WriteLine("Stno;Chip;Database Id;Surname;First name;YB;S;Block;nc;Start;Finish;Time;Classifier;Club no.;Cl.name;City;Nat;Cl. no.;Short;Long;Num1;Num2;Num3;Text1;Text2;Text3;Adr. name;Street;Line2;Zip;City;Phone;Fax;EMail;Id/Club;Rented;Start fee;Paid;Course no.;Course;km;m;Course controls;Pl;");
                }

                // A separate first pass assigns every number before any line is written. For
                // example, categories A (courses 7, 9) and B (courses 9, 12) give A=1 and B=2, and
                // courses 7→1, 9→2, 12→3. A category listed twice keeps its first number.
                Dictionary<CategoryPrints, int> categoryNos = new Dictionary<CategoryPrints, int>();
                Dictionary<int, int> courseNos = new Dictionary<int, int>();
                int categoryNumber = 1;
                int courseNumber = 1;
                foreach (CategoryPrints cp in catsToPrint)
                {
                    if (!categoryNos.ContainsKey(cp))
                    {
                        categoryNos.Add(cp, categoryNumber);
                        categoryNumber++;
                    }

                    int[] courseIds = cp.GetCourseIds();
                    if (courseIds != null && courseIds.Length > 0)
                    {
                        foreach (int courseId in courseIds)
                        {
                            if (!courseNos.ContainsKey(courseId))
                            {
                                courseNos.Add(courseId, courseNumber);
                                courseNumber++;
                            }
                        }
                    }
                }

                foreach (CategoryPrints cp in catsToPrint)
                {
                    // Sorting and split-time preparation must happen before the lists are read,
                    // because positions and punch data come from the category's prepared state.
                    cp.SortLists(false, !includeOutsidersInResults);

                    cp.PrepareSplitTimes(true, includeOutsidersInResults);

                    // Each list is copied into a new List before being passed on, so the persons
                    // are written from a snapshot of the category's list.
                    PrintPersons(new List<Person>(cp.OK), cp, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                    if (!splits)
                    {
                        PrintPersons(new List<Person>(cp.Disqualified), cp, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                        PrintPersons(new List<Person>(cp.DidNotFinish), cp, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                        PrintPersons(new List<Person>(cp.DidNotStart), cp, categoryNos, courseNos, splits, includeOutsidersInResults, file);
                    }
                }

                try
                {
                    file.Close();
                    fs.Close();
                }
                catch
                { }
            }
            catch
            {
                // For a non-empty path the writer and stream are closed before the delete, since
                // the open handle would otherwise keep the partial file in place. The bare throw
                // keeps the original exception.
                if (filePath != "")
                {
                    try
                    {
                        file.Close();
                        fs.Close();
                    }
                    catch
                    { }

                    try
                    {
                        File.Delete(filePath);
                    }
                    catch
                    { }
                }
                throw;
            }

            return 0;
        }

        /// <summary>
        /// The start-time flag is worked out per call, that is, per status list. It is true when
        /// the category's timing type is NotSet, or when at least one person in this list has a
        /// start time.
        /// </summary>
        private void PrintPersons(List<Person> persons, CategoryPrints cp, Dictionary<CategoryPrints, int> categoryNos, Dictionary<int, int> courseNos, bool splits, bool includeOutsidersInResults, StreamWriter file)
        {
            bool categoryHasStartTimes = false;
            if (cp.TimingType == (int)TimingTypes.NotSet)
            {
                categoryHasStartTimes = true;
            }
            else
            {
                foreach (Person p in persons)
                {
                    if (p.StartTime.HasValue)
                    {
                        categoryHasStartTimes = true;
                        break;
                    }
                }
            }

            foreach (Person p in persons)
            {
                // Outsiders (Outsider greater than 0) are written only when
                // includeOutsidersInResults is set.
                if (p.Outsider <= 0 || includeOutsidersInResults)
                {
                    string printString = PrintPerson(p, cp, categoryNos, courseNos, splits, includeOutsidersInResults, categoryHasStartTimes);
                    PrintToFile(file, printString);
                }
            }
        }

        /// <summary>
        /// The person's own course is used when CourseId is positive. Otherwise the course is used
        /// only if the category has exactly one. With neither, the course number, name, length,
        /// climb and control count stay 0 or empty. A course id missing from courseNos gives course
        /// number 0.
        /// </summary>
        private string PrintPerson(
            Person p, 
            CategoryPrints cp, 
            Dictionary<CategoryPrints, int> categoryNos,
            Dictionary<int, int> courseNos,
            bool splits,
            bool includeOutsidersInResults,
            bool categoryHasStartTimes)
        {
            //get course data
            int courseNo = 0;
            string courseName = "";
            double courseLength = 0;
            int climb = 0;
            int courseControlsCount = 0;
            if (p.CourseId > 0)
            {
                if (courseNos.ContainsKey(p.CourseId))
                    courseNo = courseNos[p.CourseId];

                CourseData courseData = cp.GetCourseData(p.CourseId);
                if (courseData != null)
                {
                    courseName = courseData.Name;
                    courseLength = courseData.Length;
                    climb = courseData.Climb;
                    courseControlsCount = courseData.ControlPointsCount;
                }
            }
            else
            {
                int[] courseIds = cp.GetCourseIds();
                if (courseIds != null && courseIds.Length ==1)
                {
                    if (courseNos.ContainsKey(courseIds[0]))
                        courseNo = courseNos[courseIds[0]];

                    CourseData courseData = cp.GetCourseData(courseIds[0]);
                    if (courseData != null)
                    {
                        courseName = courseData.Name;
                        courseLength = courseData.Length;
                        climb = courseData.Climb;
                        courseControlsCount = courseData.ControlPointsCount;
                    }
                }
            }

            // Punch data is fetched only in splits mode. Null controls later suppresses all split
            // columns for the line.
            List<string[]> controls = null;
            if (splits)
                controls = cp.GetPersonsPunchData(p);
            int position = cp.GetPersonPosition(p, includeOutsidersInResults);

            // categoryNos[cp] cannot miss here, because the first pass in PrintSplitsbrowserCSV
            // added every category in the list.
            return PrintSplitsbrowserPerson(
                p, 
                cp, 
                categoryNos[cp], 
                courseNo, 
                courseName, 
                courseLength, 
                climb, 
                courseControlsCount, 
                position, 
                controls,
                includeOutsidersInResults,
                categoryHasStartTimes);
        }
        
        /// <summary>
        /// Appends the fields in the header's order, each followed by a semicolon. The final line
        /// ends with a trailing delimiter and has no line break of its own.
        /// </summary>
        private string PrintSplitsbrowserPerson(Person p, CategoryPrints cp, int categoryNo, int courseNo, string courseName, double courseLength, int climb, int courseControlsCount, int position, List<string[]> controls, bool includeOutsidersInResults, bool categoryHasStartTimes)
        {
            //get person
            RunnerRegisterPerson person = null;
            if (licenseDb != null)
                person = licenseDb.SearchPerson(p.License);

            //get club
            RunnerRegisterClub club = null;
            // A club is used only when the register search returns exactly one match. Zero or
            // several matches leave club null, and the club number falls back to 0.
            if (licenseDb != null && p.Club.Length > 0)
            {
                RunnerRegisterClub[] clubs = licenseDb.SearchClubs(p.Club, false);

                if (clubs != null && clubs.Length == 1)
                    club = clubs[0];
            }

            string delimiter = ";";
            string printString = "";
            printString = p.CompNo.ToString() + delimiter;
            printString = printString + p.CardNo.ToString() + delimiter;
            // A license of zero or less is written as an empty quoted value in the Database Id
            // column.
            if (p.License <= 0)
                printString = printString + "\"\"" + delimiter; //database id
            else
                printString = printString + "\"" + p.License.ToString() + "\"" + delimiter; //database id

            // A register match supplies the surname and first name. Otherwise both are split from
            // the person's own Name. The surname is upper-cased in both cases.
            if (person != null)
            {
                printString = printString + person.Surname.ToUpper() + delimiter; //family name in upper case
                printString = printString + person.Firstname + delimiter; //given name
            }
            else
            {
                printString = printString + Utilities.GetFamilyName(p.Name).ToUpper() + delimiter; //family name in upper case
                printString = printString + Utilities.GetGivenName(p.Name) + delimiter; //given name
            }

            // Only four-digit birth years are written, as their last two digits, so 1987 becomes
            // "87". The person's own year wins over the register's. Any other length leaves the
            // field empty.
            if (p.BirthYear.ToString().Length == 4)
            {
                printString = printString + p.BirthYear.ToString().Substring(2) + delimiter;
            }
            else if (person != null && person.BirthYear.ToString().Length == 4)
            {
                printString = printString + person.BirthYear.ToString().Substring(2) + delimiter;
            }
            else
            {
                printString += delimiter;
            }

            // The sex column comes from the category's gender, not the person's. A category that
            // is neither Man nor Woman leaves it empty.
            if (cp.CategoryGender == (int)Gender.Man)
            {
                printString = printString + "M" + delimiter;
            }
            else if (cp.CategoryGender == (int)Gender.Woman)
            {
                printString = printString + "F" + delimiter;
            }
            else
            {
                printString += delimiter;
            }
            // The Block column is always empty. The nc column that follows is "1" only for an
            // outsider when outsiders are not included in results.
            printString += delimiter;
            if (p.Outsider > 0 && !includeOutsidersInResults)
                printString = printString + "1" + delimiter;
            else
                printString = printString + "0" + delimiter;
            string startTimeString = "";
            string resultTimeString = "";
            // Start and finish times are written only for OK persons in a list that has start
            // times. Otherwise both fields are empty, and so are the later start and finish punch
            // columns, which reuse these strings.
            if (p.CheckingStatus != (int)Status.OK || !categoryHasStartTimes)
            {
                //starttime start time string
                //resultTimeString finish time string
                startTimeString = "";
                resultTimeString = "";
                printString = printString + startTimeString + delimiter;
                printString = printString + resultTimeString + delimiter;
            }
            else
            {
                startTimeString = "";
                if (p.StartTime.HasValue)
                {
                    TimeSpan startTime = p.StartTime.Value;
                    // TimeSpan.ToString gives the form hh:mm:ss, for example "10:30:00".
                    startTimeString = startTime.ToString();
                }
                printString = printString + startTimeString + delimiter;

                TimeSpan finishTime;
                // The finish field stays empty when CalculateFinishTime returns false.
                if (CalculationsHandler.CalculateFinishTime(p.ResultTime, p.StartTime, out finishTime, timingAccuracy))
                    resultTimeString = finishTime.ToString();
                printString = printString + resultTimeString + delimiter;
            }
            if (p.CheckingStatus == (int)Status.OK)
            {
                // The stored result time is converted from the competition's timing accuracy to
                // whole seconds before being formatted with colons.
                int resultTime = CalculationsHandler.ConvertTime(p.ResultTime, timingAccuracy, Competition.TimingAccuracy.Second);
                printString = printString + Utilities.GetTimeFromSecondsWithColonDelimiter(resultTime, true, true) + delimiter;
            }
            else
            {
                printString = printString + delimiter;
            }
            // Classifier codes: OK gives 0, Disqualified and MissingPunch give 3, DidNotFinish
            // gives 2, and every other status, did-not-start included, gives 1.
            if (p.CheckingStatus == (int)Status.OK)
            {
                printString = printString + "0" + delimiter;
            }
            else if (p.CheckingStatus == (int)Status.Disqualified || p.CheckingStatus == (int)Status.MissingPunch)
            {
                printString = printString + "3" + delimiter;
            }
            else if (p.CheckingStatus == (int)Status.DidNotFinish)
            {
                printString = printString + "2" + delimiter;
            }
            else
            {
                printString = printString + "1" + delimiter;
            }

            if (club != null && club.ClubId > 0)
                printString = printString + club.ClubId.ToString() + delimiter;
            else
                printString = printString + "0" + delimiter;
            printString = printString + "\"" + p.Club + "\"" + delimiter;

            // The city is filled only for a register club with Country "Fra" whose full name has a
            // space. It is everything from the first space on, leading space included, so "ASO
            // Lyon" gives " Lyon".
            if (club != null && club.FullName.Trim().Contains(" ") && club.Country == "Fra")
                printString = printString + "\"" + club.FullName.Substring(club.FullName.IndexOf(" ")) + "\"" + delimiter;
            else
                printString = printString + "\"\"" + delimiter;
            // Nat is left empty. Cl. no., Short and Long then follow, with the category name used
            // for both Short and Long.
            printString = printString + "\"\"" + delimiter;
            printString = printString + categoryNo.ToString() + delimiter;
            printString = printString + cp.Name + delimiter;
            printString = printString + cp.Name + delimiter;
            // The three empty fields fill Num1, Num2 and Num3.
            printString += delimiter;
            printString += delimiter;
            printString += delimiter;
            printString = printString + "\"\"" + delimiter; //text1
            printString = printString + "\"\"" + delimiter; //text2
            printString = printString + "\"\"" + delimiter; //text3
            printString = printString + "\"\"" + delimiter; //adress name
            printString = printString + "\"\"" + delimiter; //street
            printString = printString + "\"\"" + delimiter; //address line2
            printString = printString + "\"\"" + delimiter; //zip
            printString = printString + "\"\"" + delimiter; //post office
            printString = printString + "\"\"" + delimiter; //phone
            printString = printString + "\"\"" + delimiter; //fax
            printString = printString + "\"\"" + delimiter; //email
            printString = printString + "\"\"" + delimiter; //id/club
            if (p.LoanCard == true)
                printString = printString + "1" + delimiter; // loancard
            else
                printString = printString + "0" + delimiter; // loancard
            // Late registrants get the late fee, and all others the normal fee. Dots are replaced
            // with commas, so 12.5 is written as "12,50" in a dot-decimal culture.
            if (p.LateRegistered == true)
                printString += String.Format("\"{0:0.00}\"{1}", cp.LateFee, delimiter).Replace(".", ",");
            else
                printString += String.Format("\"{0:0.00}\"{1}", cp.Fee, delimiter).Replace(".", ",");
            printString = printString + "0" + delimiter; // paid

            printString = printString + courseNo.ToString() + delimiter; //course number
            printString = printString + "\"" + courseName + "\"" + delimiter; //course name
            // The course length goes the opposite way, commas replaced with dots, so "5,2" in a
            // comma-decimal culture becomes "5.2".
            printString += String.Format("\"{0:0.0}\"{1}", courseLength, delimiter).Replace(",", ".");
            printString = printString + climb.ToString() + delimiter; //course climb
            printString = printString + courseControlsCount.ToString() + delimiter; //course controls count

            // A position of zero or less leaves the place column empty.
            if (position > 0)
                printString = printString + position.ToString() + delimiter;
            else
                printString += delimiter;

            if (controls != null)
            {
                printString = printString + startTimeString + delimiter;
                printString = printString + resultTimeString + delimiter;
                // Each punch entry adds two fields, entries [0] and [1], in list order, matching
                // the header's ControlN;PunchN pairs.
                foreach (string[] p1 in controls)
                {
                    printString = printString + p1[0] + delimiter;
                    printString = printString + p1[1] + delimiter;
                }
            }
            return printString;
        }
    }
}
