/*
 * Writes course-based result lists as print objects on an IPrintHandler and, when a path is given,
 * also into a text or HTML file. PrintCoursobriRio picks the courses (one by id, those used by the
 * requested categories, or the current day's) and sorts each course's people into final,
 * internal-run, did-not-finish, disqualified and not-running lists. For each course with any of
 * these people it adds a heading and then every non-empty list through DoResultsPrintByCourses.
 * That helper turns each person into one MultiColumnPrintObject plus a padded text line, using two
 * layouts looked up in handler.PrintLayouts by name and language. The output file is deleted first
 * and, on any exception, closed and deleted again; the method returns 1 on success and 0 on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.CalculationManager.Individual;
using ObriRio.DanishClubMatch;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Summary description for CoursobriRioPrinter.
    /// </summary>
    internal class CoursobriRioPrinter
    {
        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// Needs the handler's layouts for the chosen name family; courseId below 1 means all
        /// courses, and catsToPrint null or empty means no category filter. An empty filePath means
        /// no file: the writers stay null and are passed as null to PrintToFile and, for HTML, to
        /// the file start and end helpers.
        /// </summary>
        public static int PrintCoursobriRio(ObriRio.DataAccessLayer.CompetitionDatabase dbCompetition, Competition competition,
            bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage, bool includeDns,
            bool includeOutsidersInResults, string outsidersText, string title, MatchHandler matchHandler, int courseId,
            CategoryPrints[] catsToPrint, IPrintHandler handler)
        {
            // delete the file if it exists
            try
            {
                // Removing any earlier file first means the Append mode below starts on an empty
                // file; an error here is ignored.
                File.Delete(filePath);
            }
            catch
            {
            }

            FileStream fileStrm = null;
            StreamWriter file = null;
            try
            {
                if (filePath != "")
                {
                    // FileShare.ReadWrite lets other processes open the file for reading or
                    // writing while it is being written.
                    fileStrm = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    file = new StreamWriter(fileStrm, System.Text.Encoding.Default);
                }

                // For HTML media the file gets its start markup before any header or course text.
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    PrintHandler.PrintHtmlFileStart(file, title);
                }

                // The competition text is placed with 0 and 70, and the clock time with Far
                // alignment and 70 and 100; the time is read once, when printing starts.
                PrintElement headerElem = new PrintElement(null);
                string headerText = PrintHandler.FormatPrintHeader(competition);
				headerElem.AddText(headerText, 0, 70);
                string timeNow = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
				headerElem.AddText(timeNow, StringAlignment.Far, 70, 100);
                handler.SetHeader(headerElem);

                // In HTML the header text also goes into the file as an h2 heading.
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    handler.PrintToFile(file, "\r\n<h2>" + headerText + "</h2>\r\n");
                }

				// Stays true until a course is actually printed, so requireNewPage never forces a
				// page break before the first printed course.
				bool firstElem = true;
                Course[] courses = null;
                if (courseId < 1)
                {
                    // print results for all courses
                    if (catsToPrint != null && catsToPrint.Length > 0)
                    {
                        // Collects the distinct course ids of all requested categories in
                        // first-seen order; categories giving [3, 5] and [5, 7] produce the text
                        // 3,5,7.
                        List<int> addedCourseIds = new List<int>();
                        string courseIdsText = "";
                        foreach (CategoryPrints catPrint in catsToPrint)
                        {
                            int[] allCatCourseIds = catPrint.GetCourseIds();
                            // A category whose GetCourseIds returns null adds nothing.
                            if (allCatCourseIds != null)
                            {
                                foreach (int catCrsId in allCatCourseIds)
                                {
                                    if (!addedCourseIds.Contains(catCrsId))
                                    {
                                        addedCourseIds.Add(catCrsId);
                                        if (courseIdsText != "")
                                        {
                                            courseIdsText += ",";
                                        }
                                        courseIdsText += catCrsId.ToString();
                                    }
                                }
                            }
                        }
                        // If no requested category has a course, courses stays null, nothing is
                        // printed, and the method still returns 1.
                        if (courseIdsText != "")
                        {
                            // The IN list is built only from int values, so it holds just digits
                            // and commas; courses come back in whatever order GetCoursesBySql
                            // gives.
                            string sql = string.Format("SELECT * FROM COURSE WHERE ID IN ({0})", courseIdsText);
                            courses = dbCompetition.GetCoursesBySql(sql);
                        }
                    }
                    else
                    {
                        courses = dbCompetition.GetCoursesOfCurrentDay();
                    }
                }
                else
                {
                    // A single course by primary key; if none is found, courses stays null and
                    // nothing is printed.
                    Course course = dbCompetition.GetCourseByPrimaryKey(courseId);
                    if (course != null)
                    {
                        courses = new Course[1];
                        courses[0] = course;
                    }
                }

                if (courses != null && courses.Length > 0)
                {
                    // crsIx numbers the HTML anchors: the link bar (built only for two or more
                    // courses) and the h3 ids below both start at 1 and walk the same array, so
                    // each link matches its heading.
                    int crsIx = 1;
                    if (handler.PrintMedia == PrintMedias.EHtml && courses.Length > 1)
                    {
                        string courseLinks = "";
                        foreach (Course course in courses)
                        {
                            courseLinks += " <a href=\"#" + crsIx.ToString() + "\">" + course.Name + "</a> ";
                            crsIx++;
                        }
                        handler.PrintToFile(file, courseLinks);
                    }
                    // Reset so the heading ids restart at 1 and line up with the links.
                    crsIx = 1;
                    foreach (Course course in courses)
                    {
                        // New lists for each course; a person lands in at most one of them, chosen
                        // by CheckingStatus and outsider state.
                        List<Person> personsFinalResults = new List<Person>();
                        List<Person> personsInternalRun = new List<Person>();
                        List<Person> personsDisqualified = new List<Person>();
                        List<Person> personsNotRunning = new List<Person>();
                        List<Person> personsDidNotFinish = new List<Person>();
                        Dictionary<int, Category> cats = new Dictionary<int, Category>();
                        // cats maps category id to category for this course's categories that pass
                        // the filter; DoResultsPrintByCourses reads category names and penalty
                        // settings from it.
                        Category[] catsOfCourse = dbCompetition.GetCategoriesOfCourse(course.Id);
                        if (catsOfCourse != null && catsOfCourse.Length > 0)
                        {
                            foreach (Category cat in catsOfCourse)
                            {
                                // With a filter, a category is kept only if some CategoryPrints
                                // has its id.
                                if (catsToPrint != null && catsToPrint.Length > 0)
                                {
                                    bool catFound = false;
                                    foreach (CategoryPrints catPrint in catsToPrint)
                                    {
                                        if (catPrint.CategoryId == cat.Id)
                                        {
                                            catFound = true;
                                            break;
                                        }
                                    }
                                    if (!catFound)
                                    {
                                        // cat shall not be printed
                                        continue;
                                    }
                                }
									
                                // Dictionary.Add throws on a repeated id, which would reach the
                                // outer catch and make the method return 0.
                                cats.Add(cat.Id, cat);

                                Person[] persons = dbCompetition.GetPersonsOfCurrentDay(cat.Id, "");
                                if (persons != null && persons.Length > 0)
                                {
                                    for (int ix = 0; ix < persons.Length; ix++)
                                    {
                                        Person pers = persons[ix];
                                        // A person with no course of their own (CourseId below 1)
                                        // counts for every course of the category; otherwise only
                                        // for the matching course.
                                        if (pers.CourseId < 1 || pers.CourseId == course.Id)
                                        {
                                            // NotChecked persons never appear, and statuses other
                                            // than the five handled below are dropped as well.
                                            if (pers.CheckingStatus != CheckingStatus.NotChecked)
                                            {
                                                // When outsiders are excluded from results, an
                                                // outsider with FinalResult or Manual status goes to
                                                // the internal-run list, printed after the ranked
                                                // people and without a position; their other
                                                // statuses go to the same lists as everyone else's.
                                                if (pers.Outsider > 0 && !includeOutsidersInResults)
                                                {
                                                    if (pers.CheckingStatus == CheckingStatus.FinalResult ||
                                                        pers.CheckingStatus == CheckingStatus.Manual)
                                                    {
                                                        // Contains keeps a person from being added twice to
                                                        // a list, as judged by Equals.
                                                        if (!personsInternalRun.Contains(pers))
                                                        {
                                                            personsInternalRun.Add(pers);
                                                        }
                                                    }
                                                    else if (pers.CheckingStatus == CheckingStatus.NotRunning)
                                                    {
                                                        // not running should never be outsiders
                                                        if (!personsNotRunning.Contains(pers))
                                                        {
                                                            personsNotRunning.Add(pers);
                                                        }
                                                    }
                                                    else if (pers.CheckingStatus == CheckingStatus.DidNotFinish)
                                                    {
                                                        if (!personsDidNotFinish.Contains(pers))
                                                        {
                                                            personsDidNotFinish.Add(pers);
                                                        }
                                                    }
                                                    else if (pers.CheckingStatus == CheckingStatus.Disqualified)
                                                    {
                                                        if (!personsDisqualified.Contains(pers))
                                                        {
                                                            personsDisqualified.Add(pers);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (pers.CheckingStatus == CheckingStatus.FinalResult ||
                                                        pers.CheckingStatus == CheckingStatus.Manual)
                                                    {
                                                        if (!personsFinalResults.Contains(pers))
                                                        {
                                                            personsFinalResults.Add(pers);
                                                        }
                                                    }
                                                    else if (pers.CheckingStatus == CheckingStatus.NotRunning)
                                                    {
                                                        if (!personsNotRunning.Contains(pers))
                                                        {
                                                            personsNotRunning.Add(pers);
                                                        }
                                                    }
                                                    else if (pers.CheckingStatus == CheckingStatus.DidNotFinish)
                                                    {
                                                        if (!personsDidNotFinish.Contains(pers))
                                                        {
                                                            personsDidNotFinish.Add(pers);
                                                        }
                                                    }
                                                    else if (pers.CheckingStatus == CheckingStatus.Disqualified)
                                                    {
                                                        if (!personsDisqualified.Contains(pers))
                                                        {
                                                            personsDisqualified.Add(pers);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Chooses the layout family; DoResultsPrintByCourses appends Printer or
                        // Html, an underscore and the language code, so with a match handler it
                        // looks up EDanishClubMatchCoursobriRioPrinter_ followed by the code.
                        string printLayoutNameBeginning = "EFinalResultsByCourse";
                        if (matchHandler != null)
                        {
                            printLayoutNameBeginning = "EDanishClubMatchCoursobriRio";
                        }
                        // A course is printed only if some list has people; not-running people
                        // count only when includeDns is set.
                        if (personsFinalResults.Count > 0 || personsDidNotFinish.Count > 0 || personsInternalRun.Count > 0 ||
                            personsDisqualified.Count > 0 || (personsNotRunning.Count > 0 && includeDns == true))
                        {
                            // course header
                            string name = course.Name;
                            // Convert.ToInt32 rounds the length, so a length that rounds to 0
                            // (such as 0.4) shows no distance; 5.25 gives the name, three spaces,
                            // 5.25 and the localized kilometre text.
                            if (Convert.ToInt32(course.Length) > 0)
                            {
                                name = string.Format("{0}   {1:0.00} " + handler.GetString("KILOMETER.Text"), course.Name, course.Length);
                            }
                            if (handler.PrintMedia == PrintMedias.EHtml)
                            {
                                // The heading id is crsIx, matching the link built for the same
                                // course; the results follow in a pre block that is closed after
                                // the lists.
                                handler.PrintToFile(file, "<h3 id=\"" + crsIx.ToString() + "\">" + name + "</h3>\r\n");
                                handler.PrintToFile(file, "\r\n<pre>");
                            }
                            // Only the last argument differs: true when a new page is required and
                            // a course has already been printed.
                            if (requireNewPage && !firstElem)
                            {
                                handler.AddPrintObject(new HeaderPrintObject(name, false, handler.PrintMedia, true));
                                handler.PrintToFile(file, "      " + name + "");
                                handler.PrintToFile(file, "");
                            }
                            else
                            {
                                handler.AddPrintObject(new HeaderPrintObject(name, false, handler.PrintMedia, false));
                                handler.PrintToFile(file, "      " + name + "");
                                handler.PrintToFile(file, "");
                            }
                            // An EndPrintObject follows the heading, and another follows the
                            // result rows of the course.
                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

                            firstElem = false;

                            // useTime is passed by reference as lineCount and grows by one for
                            // each row printed across all lists of this course.
                            int useTime = 0;

                            if (personsFinalResults.Count > 0)
                            {
                                // Ranked people are sorted with a TimeComparer given the negation
                                // of includeOutsidersInResults, while the internal-run list below
                                // passes false; an empty text means rows show positions, times,
                                // time behind and penalties.
                                personsFinalResults.Sort(new TimeComparer(!includeOutsidersInResults));
                                DoResultsPrintByCourses(personsFinalResults, file, firstNameFirst, "", longClubNames, printLayoutNameBeginning, includeOutsidersInResults, outsidersText, cats,
                                    matchHandler, ref useTime, handler);
                            }

                            if (personsInternalRun.Count > 0)
                            {
                                personsInternalRun.Sort(new TimeComparer(false));
                                DoResultsPrintByCourses(personsInternalRun, file, firstNameFirst, "", longClubNames, printLayoutNameBeginning, includeOutsidersInResults, outsidersText, cats,
                                    matchHandler, ref useTime, handler);
                            }

                            if (personsDidNotFinish.Count > 0)
                            {
                                // Status lists are sorted with NameComparer and passed a localized
                                // label as text, which replaces the time and blanks the position,
                                // behind and penalty columns.
                                personsDidNotFinish.Sort(new NameComparer());
                                DoResultsPrintByCourses(personsDidNotFinish, file, firstNameFirst, handler.GetString("DNF_SHORT2.Text"), longClubNames, printLayoutNameBeginning, includeOutsidersInResults, outsidersText, cats,
                                    matchHandler, ref useTime, handler);
                            }

                            if (personsDisqualified.Count > 0)
                            {
                                personsDisqualified.Sort(new NameComparer());
                                DoResultsPrintByCourses(personsDisqualified, file, firstNameFirst, handler.GetString("DISQUALIFIED_SHORT2.Text"), longClubNames, printLayoutNameBeginning, includeOutsidersInResults, outsidersText, cats,
                                    matchHandler, ref useTime, handler);
                            }

                            // Not-running people are collected either way but printed only when
                            // includeDns is set.
                            if (personsNotRunning.Count > 0)
                            {
                                if (includeDns)
                                {
                                    personsNotRunning.Sort(new NameComparer());
                                    DoResultsPrintByCourses(personsNotRunning, file, firstNameFirst, handler.GetString("DNS_SHORT.Text"), longClubNames, printLayoutNameBeginning, includeOutsidersInResults, outsidersText, cats,
                                        matchHandler, ref useTime, handler);
                                }
                            }

                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

                            if (handler.PrintMedia == PrintMedias.EHtml)
                            {
                                handler.PrintToFile(file, "");
                                handler.PrintToFile(file, "</pre>\r\n");
                            }
                        }

                        // Incremented for every course, printed or not, so the ids keep matching
                        // the link order.
                        crsIx++;
                    }
                }

                // Normal end: an HTML file gets its end markup, then the writer and the stream are
                // closed, with close errors ignored.
                if (filePath != "")
                {
                    if (handler.PrintMedia == PrintMedias.EHtml)
                    {
                        PrintHandler.PrintHtmlFileEnd(file);
                    }
                    try
                    {
                        file.Close();
                        fileStrm.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // close the file and delete
                if (filePath != "")
                {
                    // If the failure came before the writers were created they are null; the Close
                    // calls then throw into the empty catch, and the delete below still runs.
                    try
                    {
                        file.Close();
                        fileStrm.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch
                    {
                    }
                }

                // 0 tells the caller printing failed and the partial file was removed; the 1 below
                // means success even when nothing was printed.
                return 0;
            }

            return 1;
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Adds one MultiColumnPrintObject per person in list order and builds a matching text line
        /// for the file. With an empty text it prints positions, times, time behind and penalties;
        /// with a non-empty text that label stands in the time column. Returns the concatenated
        /// strings that PrintToFile gave back.
        /// </summary>
        private static string DoResultsPrintByCourses(List<Person> persons, StreamWriter file, bool firstNameFirst, string text, bool longClubNames,
            string printLayoutNameBeginning, bool includeOutsidersInResults, string outsidersText, Dictionary<int, Category> cats,
            MatchHandler matchHandler, ref int lineCount, IPrintHandler handler)
        {
			string retVal = "";

            // elem counts every row, so positions skip after ties: times 100, 100 and 105 print
            // 1., a blank and 3.
            int elem = 1;
            // prevResultTime stays -1 until the first row that gets a position, and until then
            // each row sets useTime; useTime therefore ends as that first ranked row's time, the
            // reference for the behind column.
            int prevResultTime = -1;
            int useTime = -1;

            // Both layouts are keyed by column: 1 position, 2 name, 3 outsider text, 4 short club,
            // 9 long club, 5 category, 6 time, 7 behind, 8 penalty, 10 points. If PrintLayouts has
            // no entry under a built name, the indexer throws KeyNotFoundException, which the
            // caller's catch turns into a 0 return.
            Dictionary<int, int[]> printLayout = handler.PrintLayouts[printLayoutNameBeginning + "Printer" + "_" + handler.LanguageCode];
            Dictionary<int, int[]> htmlLayout = handler.PrintLayouts[printLayoutNameBeginning + "Html" + "_" + handler.LanguageCode];

            for (int ix = 0; ix < persons.Count; ix++)
            {
                Person pers = persons[ix];

                string format = "";
                string lineText = "";

                if (prevResultTime == -1)
                {
                    useTime = pers.ResultTime; // used for split time
                }

                // Eight columns, or nine when a match handler adds points at index 8.
                ColumnPrinter[] columnPrinters = new ColumnPrinter[8];
                if (matchHandler != null)
                {
                    columnPrinters = new ColumnPrinter[9];
                }

                // The position is blank for a tie with the previous ranked time, for any status
                // list, and for outsiders excluded from results; prevResultTime stays unchanged,
                // so a later row tied with it also stays blank.
                if (pers.ResultTime == prevResultTime || text != "" || (pers.Outsider > 0 && !includeOutsidersInResults))
                {
                    columnPrinters[0] = new ColumnPrinter("", printLayout[1][0], printLayout[1][1], 1, StringAlignment.Near, handler.PrintMedia);
                    // htmlLayout[n][0] above 0 turns the column on in the text line, and
                    // htmlLayout[n][1] is the composite-format alignment: -25 gives {0,-25},
                    // left-aligned and padded to 25 characters, while 25 right-aligns.
                    if (htmlLayout[1][0] > 0)
                    {
                        format = "{0," + htmlLayout[1][1].ToString() + "} ";
                        lineText += string.Format(format, "");
                    }
                }

                else
                {
                    columnPrinters[0] = new ColumnPrinter(elem.ToString() + ".", printLayout[1][0], printLayout[1][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[1][0] > 0)
                    {
                        format = "{0," + htmlLayout[1][1].ToString() + "} ";
                        lineText += string.Format(format, elem.ToString() + ".");
                    }
                    prevResultTime = pers.ResultTime;
                }

                string name = pers.Name;
                if (firstNameFirst)
                {
                    name = Utilities.FirstNameFirst(pers.Name);
                }

                columnPrinters[1] = new ColumnPrinter(name, printLayout[2][0], printLayout[2][1], 1, StringAlignment.Near, handler.PrintMedia);
                if (htmlLayout[2][0] > 0)
                {
                    // Text longer than the absolute width is cut to that width, so with -20 a
                    // 26-character name keeps its first 20 characters; alignment alone only pads
                    // and never shortens.
                    if (name.Length > Math.Abs(htmlLayout[2][1]))
                    {
                        format = "{0," + htmlLayout[2][1].ToString() + "} ";
                        lineText += string.Format(format, name.Substring(0, Math.Abs(htmlLayout[2][1])));
                    }
                    else
                    {
                        format = "{0," + htmlLayout[2][1].ToString() + "} ";
                        lineText += string.Format(format,name);
                    }
                }

				// The outsider mark is shown only when outsiders are ranked; excluded outsiders
				// get an empty column.
				string outsText = "";
				if (pers.Outsider > 0)
				{
					if (includeOutsidersInResults)
					{
						outsText = outsidersText;
					}
				}
                columnPrinters[2] = new ColumnPrinter(outsText, printLayout[3][0], printLayout[3][1], 1, StringAlignment.Far, handler.PrintMedia);
                if (htmlLayout[3][0] > 0)
                {
                    format = "{0," + htmlLayout[3][1].ToString() + "} ";
                    lineText += string.Format(format, outsText);
                }

                if (longClubNames)
                {
                    // The print column always gets pers.Club, while the text line uses the name
                    // from GetLongClubName, called with a limit of 30 and then cut to the layout
                    // width.
                    columnPrinters[3] = new ColumnPrinter(pers.Club, printLayout[9][0], printLayout[9][1], 1, StringAlignment.Near, handler.PrintMedia);
                    string sclub = handler.GetLongClubName(pers.Club, true, 30);
                    if (htmlLayout[9][0] > 0)
                    {
                        if (sclub.Length > Math.Abs(htmlLayout[9][1]))
                        {
                            format = "{0," + htmlLayout[9][1].ToString() + "} ";
                            lineText += string.Format(format, sclub.Substring(0, Math.Abs(htmlLayout[9][1])));
                        }
                        else
                        {
                            format = "{0," + htmlLayout[9][1].ToString() + "} ";
                            lineText += string.Format(format, sclub);
                        }
                    }
                }
                else
                {
                    columnPrinters[3] = new ColumnPrinter(pers.Club, printLayout[4][0], printLayout[4][1], 1, StringAlignment.Near, handler.PrintMedia);
                    if (htmlLayout[4][0] > 0)
                    {
                        if (pers.Club.Length > Math.Abs(htmlLayout[4][1]))
                        {
                            format = "{0," + htmlLayout[4][1].ToString() + "} ";
                            lineText += string.Format(format, pers.Club.Substring(0, Math.Abs(htmlLayout[4][1])));
                        }
                        else
                        {
                            format = "{0," + htmlLayout[4][1].ToString() + "} ";
                            lineText += string.Format(format, pers.Club);
                        }
                    }
                }

                // The category name comes from the cats map built by the caller; a person whose
                // category is not in it gets an empty name.
                string catName = "";
                if (cats.ContainsKey(pers.CategoryId))
                {
                    catName = cats[pers.CategoryId].Name;
                }
                columnPrinters[4] = new ColumnPrinter(catName, printLayout[5][0], printLayout[5][1], 1, StringAlignment.Far, handler.PrintMedia);
                if (htmlLayout[5][0] > 0)
                {
                    if (catName.Length > Math.Abs(htmlLayout[5][1]))
                    {
                        format = "{0," + htmlLayout[5][1].ToString() + "} ";
                        lineText += string.Format(format, catName.Substring(0, Math.Abs(htmlLayout[5][1])));
                    }
                    else
                    {
                        format = "{0," + htmlLayout[5][1].ToString() + "} ";
                        lineText += string.Format(format, catName);
                    }
                }

                // The timing accuracy becomes an int precision that is passed to GetTime and to
                // HtmlFormat, which builds the alignment for the time columns.
                int prec = (int) handler.TimingAccuracy;
                if (text == "")
                {
                    string time = Utilities.GetTime(pers.ResultTime, prec, false);
                    columnPrinters[5] = new ColumnPrinter(time, printLayout[6][0], printLayout[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[6][0] > 0)
                    {
                        format = "{0," + Utilities.HtmlFormat(htmlLayout[6][1], prec) + "} ";
                        lineText += string.Format(format, time);
                    }
                }
                else
                {
                    columnPrinters[5] = new ColumnPrinter(text, printLayout[6][0], printLayout[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[6][0] > 0)
                    {
                        format = "{0," + Utilities.HtmlFormat(htmlLayout[6][1], prec) + "} ";
                        lineText += string.Format(format, text);
                    }
                }

                if (text == "")
                {
                    // The first row of each list gets an empty behind column, and later rows with
                    // a result time below 1 show a question mark.
                    if (elem == 1)
                    {
                        columnPrinters[6] = new ColumnPrinter("", printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlLayout[7][0] > 0)
                        {
                            format = "{0," + Utilities.HtmlFormat(htmlLayout[7][1], prec) + "} ";
                            lineText += string.Format(format, "");
                        }
                    }
                    else
                    {
                        if (pers.ResultTime < 1)
                        {
                            columnPrinters[6] = new ColumnPrinter("?", printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                            if (htmlLayout[7][0] > 0)
                            {
                                format = "{0," + Utilities.HtmlFormat(htmlLayout[7][1], prec) + "} ";
                                lineText += string.Format(format, "?");
                            }
                        }
                        else
                        {
                            string split = "";
                            // The behind value is measured from useTime: with useTime 3600 and a
                            // result of 3725, the difference 125 is shown as a plus sign and
                            // GetTime(125, ...); a result below useTime gives a minus sign and the
                            // positive difference.
                            int useTimeAhead = pers.ResultTime - useTime;

                            if (useTimeAhead >= 0)
                            {
                                split = "+" + Utilities.GetTime(useTimeAhead, prec, false, false);
                            }
                            else
                            {
                                useTimeAhead = useTime - pers.ResultTime;
                                split = "-" + Utilities.GetTime(useTimeAhead, prec, false, false);
                            }
                            columnPrinters[6] = new ColumnPrinter(split, printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                            if (htmlLayout[7][0] > 0)
                            {
                                format = "{0," + Utilities.HtmlFormat(htmlLayout[7][1], prec) + "} ";
                                lineText += string.Format(format, split);
                            }
                        }
                    }

                    // Penalties are shown only for FinalResult; Manual rows in the ranked lists
                    // get a question mark instead.
                    if (pers.CheckingStatus == CheckingStatus.FinalResult)
                    {
                        if (pers.PenaltyCount > 0)
                        {
                            Category cat = null;
                            if (cats.ContainsKey(pers.CategoryId))
                            {
                                cat = cats[pers.CategoryId];
                            }
                            if (cat != null && cat.Penalty > 0)
                            {
                                // The penalty count is divided by the category's penalty with
                                // integer division: 120 with a penalty of 60 shows the penalty
                                // letter and 2, and 150 would also show 2.
                                int penalty = cat.Penalty;
                                columnPrinters[7] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (pers.PenaltyCount / penalty).ToString(),
                                    printLayout[8][0], printLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                                if (htmlLayout[8][0] > 0)
                                {
                                    format = "{0," + htmlLayout[8][1].ToString() + "} ";
                                    lineText += string.Format(format, handler.GetString("PENALTY_LETTER.Text") + (pers.PenaltyCount / penalty).ToString());
                                }
                            }
                            else
                            {
                                // missing penalty setting
                                columnPrinters[7] = new ColumnPrinter("", printLayout[8][0], printLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                            }
                        }
                        else
                        {
                            // With no penalties the print column is empty and nothing is added to
                            // the text line, so that line has no penalty field.
                            columnPrinters[7] = new ColumnPrinter("", printLayout[8][0], printLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                        }
                    }
                    else
                    {
                        columnPrinters[7] = new ColumnPrinter("?", printLayout[8][0], printLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlLayout[8][0] > 0)
                        {
                            format = "{0," + htmlLayout[8][1].ToString() + "} ";
                            lineText += string.Format(format, "?");
                        }
                    }
                }
                else
                {
                    // Status rows leave the behind and penalty columns empty in print and add
                    // neither one to the text line.
                    columnPrinters[6] = new ColumnPrinter("", printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                    columnPrinters[7] = new ColumnPrinter("", printLayout[8][0], printLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                }

                if (matchHandler != null)
                {
                    // Points from the match handler are appended to the text line as they are,
                    // with no padding.
                    string pts = matchHandler.GetPersonPoints(pers.Id);
                    columnPrinters[8] = new ColumnPrinter(pts, printLayout[10][0], printLayout[10][1], 1, StringAlignment.Near, handler.PrintMedia);
                    if (htmlLayout[10][0] > 0)
                    {
                        lineText += pts;
                    }
                }

                handler.AddPrintObject(new MultiColumnPrintObject(columnPrinters));
                // lineCount is the caller's counter and goes up once per row.
                lineCount++;
                // PrintToFile receives the writer, which may be null, and the string it returns is
                // collected into retVal.
                retVal += handler.PrintToFile(file, lineText);

                // elem advances for every row, ranked or not.
                elem++;
            }

			return retVal;
        }

        #endregion
    }
}
