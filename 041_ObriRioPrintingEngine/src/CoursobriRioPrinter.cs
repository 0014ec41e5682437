/*
 * Builds final results course by course and sends them through an IPrintHandler, both as print
 * objects for the printer and as padded text or HTML lines written to an optional file.
 * PrintCoursobriRio opens the file and sets the page header. It then picks the courses, sorts
 * each course's competitors into ranked, outsider, did-not-finish, disqualified and not-started
 * lists, and prints a course heading followed by each non-empty list. DoResultsPrintByCourses
 * turns one sorted list into rows: it numbers places, marks ties and computes time behind the
 * first row, with column positions read from layout tables held by the handler. Both methods share
 * the open StreamWriter, and an exception in either ends the run with 0 and deletes any partly
 * written file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;
using ObriRio.CalculationManager;
using Individual = ObriRio.CalculationManager.Individual;
using ObriRio.DanishClubMatch;

namespace ObriRio.PrintingEngine {
    /// <summary>
    /// Holds only static methods and keeps no fields, so each print run gets everything it needs
    /// through its parameters.
    /// </summary>
    internal class CoursobriRioPrinter {
        /// <summary>
        /// Print the results for each course. Results are considered final. 
        /// </summary>
        /// <param name="dbCompetition">The competition database access object</param>
        /// <param name="competition">The competition object</param>
        /// <param name="firstNameFirst">TRUE, if the name of the competitor i written with firstname first.</param>
        /// <param name="longClubNames">TRUE, if long club names are used</param>
        /// <param name="filePath">Path to a file or empty string</param>
        /// <param name="requireNewPage">TRUE, if each printout most start at a new page</param>
	    /// <param name="includeDns">TRUE, if DNS should be printed</param>
        /// <param name="includeOutsidersInResults">TRUE, if outsiders also should be included i the ordinary list</param>
        /// <param name="outsidersText">Text to outsiders</param>
        /// <param name="title">Text of the final title of the printout.</param>
        /// <param name="matchHandler">The match handler</param>
        /// <param name="courseId">The id of the course which is to be printed</param>
        /// <param name="catsToPrint">The categories/courses that are to be printed</param>
        /// <param name="handler">The print handler</param>
        /// <returns>Success code</returns>
        public static int PrintCoursobriRio(CompetitionDatabase dbCompetition, ObriRio.DataAccessLayer.Competition competition,
		                                     bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage, 
                                             bool includeDns, bool includeOutsidersInResults, string outsidersText,
                                             string title, MatchHandler matchHandler, int courseId, CategoryPrints[] catsToPrint,
                                             IPrintHandler handler) {
            // Any earlier file at the path is removed first because the stream below opens in
            // Append mode; errors here, including those for an empty path, are ignored.
            try {File.Delete(filePath);} catch {}
			FileStream fileStream = null;
			StreamWriter file = null;
			try {
				// An empty path means no file output, so file stays null and only print objects
				// are produced. A null path is not equal to the empty string, so it reaches the
				// FileStream constructor, which throws, and the method returns 0.
				if (filePath != "") {
					// FileShare.ReadWrite lets others open the file while it is written;
					// Encoding.Default is the system ANSI code page on .NET Framework.
					fileStream = new FileStream(filePath,  FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					file = new StreamWriter(fileStream, Encoding.Default);
				}
				// The HTML document start, with the title, is written before any other line so
				// that everything later falls inside it.
				if (handler.PrintMedia == PrintMedias.EHtml) {
					PrintHandler.PrintHtmlFileStart(file, title);
				}

				// The competition heading gets the span 0 to 70 and the print-time stamp gets 70
				// to 100 with far alignment, which puts the stamp at the right end of the header.
				PrintElement header = new PrintElement(null);
				string text = PrintHandler.FormatPrintHeader(competition);
                header.AddText(text, 0, 70);
				// KLO.Text is a localized format string whose {0} receives the current time in
				// long time format.
				string tx = handler.GetString("KLO.Text");
				DateTime time = DateTime.Now;
                string timestamp = string.Format(tx, time.ToLongTimeString());
                header.AddText(timestamp, StringAlignment.Far, 70, 100);
				handler.SetHeader(header);
				// In HTML output the competition heading is also written into the file as an h2
				// element.
				if (handler.PrintMedia == PrintMedias.EHtml) {
					handler.PrintToFile(file, "\r\n<h2>" + text + "</h2>\r\n");
				}

                // Stays true until the first course that actually has rows is printed, so a forced
                // page break never comes before the first course heading.
                bool firstPage = true;
                Course[] courses = null;
                // A courseId below 1 selects several courses: those reached from the requested
                // categories or, with no categories given, the courses of the current day. For
                // course ids {3,5} and {5,7} the loop builds "3,5,7" and queries WHERE ID IN
                // (3,5,7). If no category yields an id, courses stays null and only the file frame
                // is written.
                if (courseId < 1) {
                    if (catsToPrint != null && catsToPrint.Length > 0) {
                        List<int> allredyInList = new List<int>();
                        string idsSql = "";
                        foreach (CategoryPrints categoryPrints in catsToPrint) {
                            int[] idCs = categoryPrints.GetCourseIds();
                            if (idCs != null) {
                                foreach (int idC in idCs) {
                                    if (!allredyInList.Contains(idC)) {
                                        allredyInList.Add(idC);
                                        if (idsSql != "") {
                                            idsSql += ",";
                                        }
                                        idsSql += idC.ToString();
                                    }
                                }
                            }
                        }
                        if (idsSql != "") {
                            // The ids are integers formatted by ToString, so the IN list holds
                            // only numbers and commas.
                            string sqlCourse = string.Format("SELECT * FROM COURSE WHERE ID IN ({0})", idsSql);
                            courses = dbCompetition.GetCoursesBySql(sqlCourse);
                        }
                    } else {
                        courses = dbCompetition.GetCoursesOfCurrentDay();
                    }
                } else {
                    // A positive id prints just that course; an unknown id leaves courses null,
                    // and the run still returns 1.
                    Course course = dbCompetition.GetCourseByPrimaryKey(courseId);
                    if (course != null) {
                        courses = new Course[] { course };
                    }
                }
                if (courses != null && courses.Length > 0) {
                    int loop01 = 1;
                    // With more than one course the HTML file gets a row of links numbered 1, 2, 3
                    // in course order, each pointing at the h3 id written for that course below.
                    if (handler.PrintMedia == PrintMedias.EHtml && courses.Length>1) {
                        string links = "";
                        foreach (Course course in courses) {
                            links = links + " <a href=\"#" + loop01.ToString() + "\">" + course.Name + "</a> ";
                            loop01++;
                        }
                        handler.PrintToFile(file, links);
                    }
                    // The counter restarts at 1 and is advanced for every course, printed or not,
                    // so a course's heading id matches its link even when earlier courses are
                    // skipped for having no rows.
                    loop01 = 1;
                    foreach (Course course in courses) {
                        // Five lists per course: ranked finishers, outsiders kept out of the
                        // ranking, did-not-finish, disqualified, and the ErrorAtFinish group,
                        // which is printed with the DNS label.
                        List<Person> persons = new List<Person>();
                        List<Person> oPersons = new List<Person>();
                        List<Person> dPersons = new List<Person>();
                        List<Person> dnfPersons = new List<Person>();
                        List<Person> dnsPersons = new List<Person>();
                        // Maps category id to category for the categories printed on this course;
                        // rows look up the category name and the penalty unit here.
                        Dictionary<int, Category> catsFromCourse = new Dictionary<int, Category>();
                        Category[] categories = dbCompetition.GetCategoriesOfCourse(course.Id);
                        if (categories != null && categories.Length > 0) {
                            foreach (Category category in categories) {
                                // With a category selection, categories of this course that are
                                // not in it are skipped; a null or empty selection keeps them all.
                                if (catsToPrint != null && catsToPrint.Length>0) {
                                    bool needThisCat = false;
                                    foreach (CategoryPrints categoryPrints in catsToPrint) {
                                        if (categoryPrints.CategoryId == category.Id) {
                                            needThisCat = true;
                                            break;
                                        }
                                    }
                                    if (!needThisCat) {
                                        continue;
                                    }
                                }
                                // Dictionary.Add throws on a repeated category id, which would end
                                // the whole run with 0.
                                catsFromCourse.Add(category.Id, category);
                                {
                                    Person[] catPersons = dbCompetition.GetPersonsOfCurrentDay(category.Id, "");
                                    if (catPersons != null && catPersons.Length > 0) {
                                        for (int loop02 = 0; loop02 < catPersons.Length; loop02++) {
                                            Person person = catPersons[loop02];
                                            // A person with no course of their own (CourseId below
                                            // 1) follows their category onto this course; a person
                                            // assigned to another course is left out here.
                                            if (person.CourseId < 1 || person.CourseId == course.Id) {
                                                // Persons still at ENotChecked are not printed, and
                                                // statuses other than the five handled below fall
                                                // through without being listed.
                                                if (person.CheckingStatus != Person.CHECKING_STATUS_NOT_SET) {
                                                    // Only EOk and ELeic outsiders are split off when
                                                    // outsiders are not ranked; their other statuses go
                                                    // to the same lists as everyone else. The Contains
                                                    // checks stop a person from being listed twice.
                                                    if (person.Outsider > 0 && !includeOutsidersInResults) {
                                                        //Outsider on separate list.
                                                        if (person.CheckingStatus == Person.CHECKING_STATUS_OK || person.CheckingStatus == Person.CHECKING_STATUS_DISQ_PROPOSAL) {
                                                            if (!oPersons.Contains(person)) {
                                                                oPersons.Add(person);
                                                            }
                                                        } else if (person.CheckingStatus == Person.CHECKING_STATUS_NOT_STARTED) {
                                                            if (!dnsPersons.Contains(person)) {
                                                                dnsPersons.Add(person);
                                                            }
                                                        } else if (person.CheckingStatus == Person.CHECKING_STATUS_DNF) {
                                                            if (!dnfPersons.Contains(person)) {
                                                                dnfPersons.Add(person);
                                                            }
                                                        } else if (person.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
                                                            if (!dPersons.Contains(person)) {
                                                                dPersons.Add(person);
                                                            }
                                                        }
                                                    } else {
                                                        if (person.CheckingStatus == Person.CHECKING_STATUS_OK || person.CheckingStatus == Person.CHECKING_STATUS_DISQ_PROPOSAL) {
                                                            if (!persons.Contains(person)) {
                                                                persons.Add(person);
                                                            }
                                                        } else if (person.CheckingStatus == Person.CHECKING_STATUS_NOT_STARTED) {
                                                            if (!dnsPersons.Contains(person)) {
                                                                dnsPersons.Add(person);
                                                            }
                                                        } else if (person.CheckingStatus == Person.CHECKING_STATUS_DNF) {
                                                            if (!dnfPersons.Contains(person)) {
                                                                dnfPersons.Add(person);
                                                            }
                                                        } else if (person.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
                                                            if (!dPersons.Contains(person)) {
                                                                dPersons.Add(person);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        {
                            //Sort printDefinitions
                            string printLayoutNameBeginning = "EFinalResultsByCourse";
                            // A match handler switches to the club-match layout family, whose rows
                            // carry a points column; DoResultsPrintByCourses completes the name
                            // per medium and language.
                            if (matchHandler != null) {
                                printLayoutNameBeginning = "EDanishClubMatchCoursobriRio";
                            }

                            //Are there any competitors in this course?
                            if (persons.Count > 0 || dnfPersons.Count > 0 || oPersons.Count > 0 || dPersons.Count > 0 || (dnsPersons.Count > 0 & includeDns)) {
                                // A course is printed only if it has at least one row to show,
                                // with DNS rows counted only when includeDns is set; otherwise it
                                // gets no heading at all.
                                string header1 = course.Name;
                                // The distance is added only when the length converts to a
                                // positive whole number. Convert.ToInt32 rounds a fractional
                                // length, so 0.4 shows no distance, while {1:0.00} prints 5.2 as
                                // 5.20 before the kilometre word.
                                if (Convert.ToInt32(course.Length)>0) {
                                    header1 = string.Format("{0}   {1:0.00} " + handler.GetString("KILOMETER.Text"), course.Name, course.Length);
                                }

                                // Each HTML course section is an h3 carrying the anchor id,
                                // followed by a pre block so that the space-padded columns line
                                // up.
                                if (handler.PrintMedia == PrintMedias.EHtml) {
                                    handler.PrintToFile(file, "<h3 id=\"" + loop01.ToString() + "\">" + header1 + "</h3>\r\n");
                                    handler.PrintToFile(file, "\r\n<pre>");
                                }

                                //Print header
                                if (requireNewPage && !firstPage) {
                                    // The last argument requests a new page; it is false for the
                                    // first printed course. Both branches write the same heading
                                    // lines to the file.
                                    handler.AddPrintObject(new HeaderPrintObject(header1, false, handler.PrintMedia, true));
                                    handler.PrintToFile(file, "      " + header1);
                                    handler.PrintToFile(file, "");
                                } else {
                                    handler.AddPrintObject(new HeaderPrintObject(header1, false, handler.PrintMedia, false));
                                    handler.PrintToFile(file, "      " + header1);
                                    handler.PrintToFile(file, "");
                                }
                                // This EndPrintObject closes the heading block before the rows; a
                                // second one closes the course after its lists.
                                handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                                firstPage = false;
                                // Passed by reference through every list of this course and
                                // started over for each course.
                                int lineCount = 0;
                                if (persons.Count > 0) {
                                    // Lists are printed in a fixed order: ranked finishers by
                                    // time, then outsiders, then DNF, disqualified and DNS, each
                                    // sorted by name. The status lists pass a label as text, which
                                    // replaces the time and suppresses the placing and time
                                    // behind.
                                    persons.Sort(new Individual.TimeComparer(!includeOutsidersInResults));
                                    DoResultsPrintByCourses(persons, file, firstNameFirst, "", longClubNames, printLayoutNameBeginning,
                                                            includeOutsidersInResults, outsidersText, catsFromCourse, matchHandler,
                                                            ref lineCount, handler);
                                }

                                if (oPersons.Count > 0) {
                                    oPersons.Sort(new Individual.TimeComparer(false));
                                    DoResultsPrintByCourses(oPersons, file, firstNameFirst, "", longClubNames, printLayoutNameBeginning,
                                                            includeOutsidersInResults, outsidersText, catsFromCourse, matchHandler,
                                                            ref lineCount, handler);
                                }

                                if (dnfPersons.Count > 0) {
                                    dnfPersons.Sort(new NameComparer());
                                    DoResultsPrintByCourses(dnfPersons, file, firstNameFirst, handler.GetString("DNF_SHORT2.Text"), longClubNames, printLayoutNameBeginning,
                                                            includeOutsidersInResults, outsidersText, catsFromCourse, matchHandler,
                                                            ref lineCount, handler);
                                }

                                if (dPersons.Count > 0) {
                                    dPersons.Sort(new NameComparer());
                                    DoResultsPrintByCourses(dPersons, file, firstNameFirst, handler.GetString("DISQUALIFIED_SHORT2.Text"), longClubNames, printLayoutNameBeginning,
                                                            includeOutsidersInResults, outsidersText, catsFromCourse, matchHandler,
                                                            ref lineCount, handler);
                                }

                                // DNS rows appear only when includeDns is set; the single & gives
                                // the same result as && here.
                                if (dnsPersons.Count > 0 & includeDns) {
                                    dnsPersons.Sort(new NameComparer());
                                    DoResultsPrintByCourses(dnsPersons, file, firstNameFirst, handler.GetString("DNS_SHORT.Text"), longClubNames, printLayoutNameBeginning,
                                                            includeOutsidersInResults, outsidersText, catsFromCourse, matchHandler,
                                                            ref lineCount, handler);
                                }
                                
                                handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                                // The pre block is closed after the last list of the course.
                                if (handler.PrintMedia == PrintMedias.EHtml) {
                                    handler.PrintToFile(file, "");
                                    handler.PrintToFile(file, "</pre>\r\n");
                                }
                            }
                            loop01++;
                        }
                    }
                }
				// The file is finished and closed only on this success path, with the HTML end
				// written before closing.
				if (filePath != "") {
					if (handler.PrintMedia == PrintMedias.EHtml) {
						PrintHandler.PrintHtmlFileEnd(file);
	                }
					try {
						file.Close();
						fileStream.Close();
					} catch{ }
				}
			} catch {
				// Any exception lands here, whether from the database, a missing layout key or
				// file output. The file is closed and deleted so no partial result is left, and 0
				// is returned.
				if (filePath != "") {
					try {
						file.Close();
						fileStream.Close();
					} catch {}
					try {File.Delete(filePath);} catch {}
				}
				return 0;
			} 
			// 1 means the run finished, including when no course had anything to print.
			return 1;
		}
		
        /// <param name="cats">Categories from the database</param>
        /// <param name="matchHandler">The match handler</param>
        /// <param name="lineCount">Number of lines printet so far on this page</param>
        /// <param name="handler">The print handler</param>
        private static string DoResultsPrintByCourses(List<Person> persons, StreamWriter file, bool firstNameFirst, string text, 
		                 bool longClubNames, string printLayoutNameBeginning, bool includeOutsidersInResults, string outsidersText, 
                         Dictionary<int, Category> cats, MatchHandler matchHandler, ref int lineCount, IPrintHandler handler) {
			string linesToFile = "";
            // Counts every row, so after a tie the next distinct time gets its place by count:
            // times 100, 100 and 120 print as 1., blank and 3.
            int placement = 1;
            // Holds the time of the last row that got a placing; a row with the same time is
            // treated as a tie.
            int winningTime = -1;
            // The time of the first row, used as the base for time behind.
            int winningRank = -1;
			// Layout keys are the family name plus medium and language, such as
			// EFinalResultsByCourse, Printer_ and the language code; a missing key makes the
			// indexer throw and the run ends with 0. Each layout maps a column number from 1 to 10
			// to a pair; in the html layout the first entry enables the column when above 0 and
			// the second is the format width.
			Dictionary<int, int[]> printer = handler.PrintLayouts[printLayoutNameBeginning + "Printer_" + handler.LanguageCode];
			Dictionary<int, int[]> html = handler.PrintLayouts[printLayoutNameBeginning + "Html_" + handler.LanguageCode];
			for (int loop01=0; loop01 < persons.Count; loop01++) {
				Person person = (Person) persons[loop01];
				string formatString = "";
				string htmlTemplate = "";
				// winningTime is -1 until a row receives a placing, so winningRank takes the first
				// row's time. In a status list no row is placed, so winningRank is refreshed on
				// every row.
				if (winningTime == -1) {
                    winningRank = person.ResultTime; 
                }
				// Eight columns, or nine when a match handler adds the points column at index 8.
				ColumnPrinter[] columns = new ColumnPrinter[8];

				if (matchHandler != null) {
					columns = new ColumnPrinter[9];
				} 

				// No placing is shown for a tie with the last placed time, for any row of a status
				// list, or for outsiders kept out of the ranking; only the placed branch updates
				// winningTime.
				if (person.ResultTime == winningTime || text != "" || (person.Outsider > 0 && !includeOutsidersInResults)) {
					columns[0] = new ColumnPrinter("", printer[1][0], (int) printer[1][1], 1, StringAlignment.Near, handler.PrintMedia);
					if (html[1][0] > 0) {
						// The html width goes straight into a composite format, so width 5
						// right-aligns "1." in five characters and -5 would left-align it.
						formatString = "{0," + html[1][1].ToString() + "} ";
						htmlTemplate += string.Format(formatString, "");
					}
				} else {
					columns[0] = new ColumnPrinter(placement.ToString() + ".", printer[1][0], printer[1][1], 1, StringAlignment.Far, handler.PrintMedia);
					if (html[1][0] > 0) {
						formatString = "{0," + html[1][1].ToString() + "} ";
						htmlTemplate += string.Format(formatString, placement.ToString() + ".");					
					}
					winningTime = person.ResultTime;
				}
				
				string name = person.Name;
				if (firstNameFirst) {
					name = Utilities.FirstNameFirst(person.Name);
				}		
				columns[1] = new ColumnPrinter(name, printer[2][0], printer[2][1], 1, StringAlignment.Near, handler.PrintMedia);
				if (html[2][0] > 0) {
					// Values longer than the column are cut to its absolute width so the padded
					// columns stay aligned; width -20 cuts a 25-character name to 20 and
					// left-aligns it.
					if (name.Length>Math.Abs(html[2][1])) {
						formatString = "{0," + html[2][1].ToString() + "} ";
						htmlTemplate += string.Format(formatString, name.Substring(0, Math.Abs(html[2][1])));
					} else {
						formatString = "{0," + html[2][1].ToString() + "} ";
						htmlTemplate += string.Format(formatString, name);
					}
				}

				string outsider = "";
				// The outsider mark appears only when outsiders are ranked with everyone else;
				// when kept apart, they show no placing instead.
				if (person.Outsider > 0 && includeOutsidersInResults) {
					outsider = outsidersText;
				} 
				columns[2] = new ColumnPrinter(outsider, printer[3][0], printer[3][1], 1, StringAlignment.Far, handler.PrintMedia);
				if (html[3][0] > 0) {
					formatString = "{0," + html[3][1].ToString() + "} ";
					htmlTemplate += string.Format(formatString, outsider);
				}
				
				// Long club names use layout 9 and short ones layout 4; the file column takes its
				// text from GetLongClubName and cuts it to the html width.
				if (longClubNames) {
                    columns[3] = new ColumnPrinter(person.Club, printer[9][0], printer[9][1], 1, StringAlignment.Near, handler.PrintMedia);
                    string lName = handler.GetLongClubName(person.Club, true, 30); 
					if (html[9][0] > 0) {
						if (lName.Length>Math.Abs(html[9][1])) {
							formatString = "{0," + html[9][1].ToString() + "} ";
							htmlTemplate += string.Format(formatString, lName.Substring(0, Math.Abs(html[9][1])));
						} else {
							formatString = "{0," + html[9][1].ToString() + "} ";
							htmlTemplate += string.Format(formatString, lName);
						}
					}
				} else {
                    columns[3] = new ColumnPrinter(person.Club, printer[4][0], printer[4][1], 1, StringAlignment.Near, handler.PrintMedia);
					if (html[4][0] > 0) {
                        if (person.Club.Length > Math.Abs(html[4][1])) {
							formatString = "{0," + html[4][1].ToString() + "} ";
                            htmlTemplate += string.Format(formatString, person.Club.Substring(0, Math.Abs(html[4][1])));
						} else {
							formatString = "{0," + html[4][1].ToString() + "} ";
							htmlTemplate += string.Format(formatString, person.Club);
						}
					}
				}
				
				
				// A category missing from the dictionary gives an empty category column.
				string category = "";
                if (cats.ContainsKey(person.CategoryId)) {
					category = cats[person.CategoryId].Name;
				}
				columns[4] = new ColumnPrinter(category, printer[5][0], printer[5][1], 1, StringAlignment.Far, handler.PrintMedia);
				if (html[5][0] > 0) {
					if (category.Length > Math.Abs(html[5][1])) {
						formatString = "{0," + html[5][1].ToString() + "} ";
						htmlTemplate += string.Format(formatString, category.Substring(0, Math.Abs(html[5][1])));
					} else {
						formatString = "{0," + html[5][1].ToString() + "} ";
						htmlTemplate += string.Format(formatString, category);
					}
				}
				
				// The accuracy goes to both the time text and HtmlFormat, so time columns in the
				// file get their width from HtmlFormat rather than straight from the layout.
				int timingAccuracy = (int) handler.TimingAccuracy;
                // A ranked row shows its result time; a status row shows the label in the same
                // column.
                if (text == "") {
                    string time = Utilities.GetTime(person.ResultTime, timingAccuracy, false);
                    columns[5] = new ColumnPrinter(time, printer[6][0], printer[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (html[6][0] > 0) {
                        formatString = "{0," + Utilities.HtmlFormat(html[6][1], timingAccuracy) + "} ";
                        htmlTemplate += string.Format(formatString, time);
                    }
                } else {
                    columns[5] = new ColumnPrinter(text, printer[6][0], printer[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (html[6][0] > 0) {
                        formatString = "{0," + Utilities.HtmlFormat(html[6][1], timingAccuracy) + "} ";
                        htmlTemplate += string.Format(formatString, text);
                    }
                }

                // Time behind is measured from the first row's time: blank on the first row, ? for
                // a row without a positive time, and otherwise the signed difference. Times 3725
                // and 3600 give + followed by 125 formatted by GetTime; a row faster than the
                // first row gets a minus sign.
                if (text == "") {
                    if (placement == 1) {
                        columns[6] = new ColumnPrinter("", printer[7][0], printer[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (html[7][0] > 0) {
                            formatString = "{0," + Utilities.HtmlFormat(html[7][1], timingAccuracy) + "} ";
                            htmlTemplate += string.Format(formatString, "");
                        }
                    } else if (person.ResultTime < 1) {
                        columns[6] = new ColumnPrinter("?", printer[7][0], printer[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (html[7][0] > 0) {
                            formatString = "{0," + Utilities.HtmlFormat(html[7][1], timingAccuracy) + "} ";
                            htmlTemplate += string.Format(formatString, "?");
                        }
                    } else {
                        string timeSplit = "";
                        int rankDiff = person.ResultTime - winningRank;
                        if (rankDiff >= 0) {
                            timeSplit = "+" + Utilities.GetTime(rankDiff, timingAccuracy, false, false, "");
                        } else {
                            rankDiff = winningRank - person.ResultTime;
                            timeSplit = "-" + Utilities.GetTime(rankDiff, timingAccuracy, false, false, "");
                        }
                        columns[6] = new ColumnPrinter(timeSplit, printer[7][0], printer[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (html[7][0] > 0) {
                            formatString = "{0," + Utilities.HtmlFormat(html[7][1], timingAccuracy) + "} ";
                            htmlTemplate += string.Format(formatString, timeSplit);
                        }
                    }
					
					// Penalties are shown only for EOk rows, as PenaltyCount divided by the
					// category's Penalty unit with integer division, so 120 and 60 give the
					// penalty letter followed by 2. A missing category or a unit that is not
					// positive leaves the column blank, and any other status, such as ELeic, shows
					// ?.
					if (person.CheckingStatus == Person.CHECKING_STATUS_OK) {
						if (person.PenaltyCount > 0) {
							Category c = null;
                            if (cats.ContainsKey(person.CategoryId)) {
                                c = cats[person.CategoryId];
							}

							if (c != null && c.Penalty > 0) {
								int fullPenalty = c.Penalty;
                                columns[7] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (person.PenaltyCount / fullPenalty).ToString(),
                                                               printer[8][0], printer[8][1], 1, StringAlignment.Far, handler.PrintMedia);
								if (html[8][0] > 0) {
									formatString = "{0," + html[8][1].ToString() + "} ";
									htmlTemplate += string.Format(formatString, handler.GetString("PENALTY_LETTER.Text") + (person.PenaltyCount / fullPenalty).ToString());
								}
							} else {
								columns[7] = new ColumnPrinter("", printer[8][0], printer[8][1], 1, StringAlignment.Far, handler.PrintMedia);
							}
						} else {
							columns[7] = new ColumnPrinter("", printer[8][0], printer[8][1], 1, StringAlignment.Far, handler.PrintMedia);
						}
					} else {
						columns[7] = new ColumnPrinter("?", printer[8][0], printer[8][1], 1, StringAlignment.Far, handler.PrintMedia);
						if (html[8][0] > 0) {
							formatString = "{0," + html[8][1].ToString() + "} ";
							htmlTemplate += string.Format(formatString, "?");
						}
					}
				} else {
					// Status rows leave time behind and penalty empty in print, and their file
					// line gets neither column.
					columns[6] = new ColumnPrinter("", printer[7][0], printer[7][1], 1, StringAlignment.Far, handler.PrintMedia);
					columns[7] = new ColumnPrinter("", printer[8][0], printer[8][1], 1, StringAlignment.Far, handler.PrintMedia);
				}
				
				// Points come as text from the match handler and are appended to the file line
				// without padding.
				if (matchHandler != null) {
					string points = matchHandler.GetPersonPoints(person.Id);
					columns[8] = new ColumnPrinter(points, printer[10][0], printer[10][1], 1, StringAlignment.Near, handler.PrintMedia);
					if (html[10][0] > 0) {
						htmlTemplate += points;
					}
				}

				// The row object goes to the handler for print, while the same row's text line
				// goes to PrintToFile; placement then advances even for unplaced rows.
				handler.AddPrintObject(new MultiColumnPrintObject(columns));
				lineCount++;
				linesToFile += handler.PrintToFile(file, htmlTemplate);
				placement++;
			}
			return linesToFile;
		}
	}
}
