/*
 * Builds printable information reports for a competition by querying the database through the
 * handler's Db and appending print objects (headers, multi-column rows, empty spacers and end
 * markers) to the handler in the order they should appear. The category report chains four
 * sections: category rows, fee totals, course rows and per-course control codes. A shared counter
 * is passed by reference through the first three of them so the course section can find its own
 * column header row again. Before printing, categories are merged into CombinedCategory groups
 * with CombinedCategory.Combine. The card-count and club-summary reports each run their own
 * per-category or per-club queries and print one table row per group. Every report branches on
 * allDays: either the whole competition, or only rows whose COMPETITION_ID equals
 * Database.CurrentCompetitionDay.CompetitionDay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Holds only static report methods, and every one of them writes its output through the
    /// IPrintHandler it is given.
    /// </summary>
    internal class InfoPrinter
    {
        /// <summary>
        /// The private constructor stops instances from being created, because every member is
        /// static.
        /// </summary>
        private InfoPrinter() { }

        /// <summary>
        /// Runs the category report in a fixed order: the header, then the category table, the fee
        /// table, the course table and the control codes. courseClimbItemIndex is passed by ref
        /// through the first three calls so that, when PrintCourseInfo runs, it holds the index of
        /// the course table's column header row. Reordering these calls or adding print objects
        /// between them without updating the counter would make PrintCourseInfo blank the wrong
        /// row.
        /// </summary>
        public static void PrintCategoryInfo(bool allDays, bool relay, IPrintHandler handler)
        {
            // Counts the print objects added by the category and fee sections. It starts at zero
            // to match the indexing that the hard-coded index 3 in the private PrintCategoryInfo
            // also assumes.
            int courseClimbItemIndex = 0;

            // Fetch what we need
            Course[] allCourses = null;
            Category[] currentCategories = null;
            // With allDays, courses and categories from every competition day are fetched;
            // otherwise only those of the current day are fetched.
            if (allDays)
            {
                allCourses = handler.Db.GetAllCourses();
                currentCategories = handler.Db.GetAllCategories();
            }
            else
            {
                allCourses = handler.Db.GetCoursesOfCurrentDay();
                currentCategories = handler.Db.GetCategoriesOfCurrentDay();
            }
            // The header shows zero courses when GetAllCourses or GetCoursesOfCurrentDay returns
            // null.
            int courseCount = 0;
            if (allCourses != null)
            {
                courseCount = allCourses.Length;
            }

            // Combine categories that are the same across days
            List<CombinedCategory> combinedCategories = CombinedCategory.Combine(currentCategories);

            // Print header
            string headerText = string.Format(handler.GetString("CATEGORIES.Text"), combinedCategories.Count,
                                              courseCount);
            // The header is printed before the null check, so a competition without categories
            // still gets a header page and nothing else.
            handler.PrintHeader(headerText, allDays, null);
            if (currentCategories == null)
            {
                return;
            }

            // The print media is read once and passed down, because the fee and control-code
            // sections are left out for EHtml.
            PrintMedias media = handler.PrintMedia;

            // Print all categories
            PrintCategoryInfo(handler, allDays, relay, combinedCategories, ref courseClimbItemIndex, media);

            // Print fee info per category
            PrintFeesInfo(handler, allDays, relay, combinedCategories, ref courseClimbItemIndex, media);

            // Print all courses
            PrintCourseInfo(handler, allDays, allCourses, ref courseClimbItemIndex, media);

            // Print control codes for all courses
            PrintCoursesData(handler, allDays, allCourses, media);
        }

        /// <summary>
        /// Prints one table row per combined category with counts of own, loaned and missing punch
        /// cards. The header shows the number of entrants found by a separate COUNT query.
        /// </summary>
        public static void PrintCardCount(bool allDays, IPrintHandler handler)
        {
            //fetch what we need
            string sql = "";
            // For allDays the header counts PERSON rows, which gives one per person. For the
            // current day it counts PERSON_DAY rows for that day.
            if (allDays)
            {
                sql = string.Format("SELECT COUNT(*) FROM PERSON");
            }
            else
            {
                sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0}", Database.CurrentCompetitionDay.CompetitionDay);
            }
            // This total comes from its own query, so it can differ from the sum of the table rows
            // when some persons have no category in the printed set.
            int totalPersonCount = handler.Db.GetCountBySql(sql);
            string headerText = string.Format(handler.GetString("ENTRANT_COUNT.Text"), totalPersonCount);
            handler.PrintHeader(headerText, allDays, null);
            Category[] currentCategories = null;
            if (allDays)
            {
                currentCategories = handler.Db.GetAllCategories();
            }
            else
            {
                currentCategories = handler.Db.GetCategoriesOfCurrentDay();
            }
            // When no categories come back, only the header is printed and no table is started.
            if (currentCategories == null)
            {
                return;
            }
            PrintMedias media = handler.PrintMedia;

            //print table header
            handler.AddPrintObject(new EmptyPrintObject());
            // The column headings are printed with the same CardPrinter row type as the data rows,
            // so headings and counts line up in the same five columns.
            handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CARD_COUNT.Text"), false, media));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new CardPrinter(handler.GetString("CATEGORY.Text"), handler.GetString("OWN.Text"), handler.GetString("LOAN.Text"), handler.GetString("MISSING.Text"), handler.GetString("TOTAL2.Text"), media));
            handler.AddPrintObject(new EmptyPrintObject());

            //combine categories
            List<CombinedCategory> combinedCategories = CombinedCategory.Combine(currentCategories);

            //print all categories
            foreach (CombinedCategory combCat in combinedCategories)
            {
                // For the whole competition, one query fetches the persons of every merged
                // category id through IdsForSql. The current-day branch uses only combCat.Id
                // together with the day filter.
                if (allDays)
                {
                    sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                  " WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}", combCat.IdsForSql, "LOWER(p.NAME) ASC");
                }
                else
                {
                    sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                 " WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
                                                combCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
                }

                // The allDays flag is passed on so that GetPersonsBySql loads person data for the
                // chosen scope.
                Person[] persons = handler.Db.GetPersonsBySql(sql, allDays);

                // Every returned person increments totalCount and exactly one of the other three
                // counters, so own + loan + missing always equals total.
                int ownCardCount = 0;
                int loanCardCount = 0;
                int missingCardCount = 0;
                int totalCount = 0;
                if (persons != null)
                {
                    foreach (Person p in persons)
                    {
                        totalCount++;
                        // The checks run in order. A card number below 1 counts as missing even if
                        // a loan card is flagged. Only persons with a card number then split into
                        // loan (a loan card on any day) and own.
                        if (p.CardNo < 1)
                        {
                            missingCardCount++;
                        }
                        else if (p.HasLoancardInAnyDay())
                        {
                            loanCardCount++;
                        }
                        else
                        {
                            ownCardCount++;
                        }
                    }
                }

                //add info row
                handler.AddPrintObject(new CardPrinter(combCat.Name, ownCardCount.ToString(), loanCardCount.ToString(), 
                                        missingCardCount.ToString(), totalCount.ToString(), media));
            }

            //end table
            handler.AddPrintObject(new EndPrintObject(false, media));
        }

        /// <summary>
        /// Print summary
        /// </summary>
        /// <param name="allDays">True for entire competition, false for current competition day</param>
        /// <param name="relay">True for relay, false for individual</param>
        public static void PrintSummaryByClubs(bool allDays, bool relay, IPrintHandler handler)
        {
            //fetch what we need
            Person[] persons = null;
            // Prints one row per club with its number of entrants or teams, the fees it owes and
            // its number of loan cards. Clubs are sorted alphabetically.
            if (allDays)
            {
                persons = handler.Db.GetAllPersons(allDays);
            }
            else
            {
                persons = handler.Db.GetAllPersonsOfCurrentDay();
            }
            if (persons == null)
            {
                return;
            }
            // The header count is the length of the first person list. For allDays this list comes
            // from GetAllPersons and for the current day from GetAllPersonsOfCurrentDay.
            string headerText = string.Format(handler.GetString("ENTRANT_COUNT.Text"), persons.Length);
            handler.PrintHeader(headerText, allDays, null);

            //gather clubs
            List<string> clubs = new List<string>();
            // In relay mode the club list is built from team club names rather than from person
            // clubs. Contains keeps each name only once, so duplicates are dropped before sorting.
            if (relay)
            {
                // Arguments 0 and an empty string are passed here to fetch the full team list. Per
                // club, the same method is called later with the club name.
                List<Team> allTeams = handler.Db.GetTeams(0, "");
                foreach (Team t in allTeams)
                {
                    if (!clubs.Contains(t.ClubName))
                    {
                        clubs.Add(t.ClubName);
                    }
                }
            }
            else
            {
                foreach (Person p in persons)
                {
                    if (!clubs.Contains(p.Club))
                    {
                        clubs.Add(p.Club);
                    }
                }
            }
            // List.Sort uses the default string comparer, so clubs print in culture-sensitive
            // alphabetical order.
            clubs.Sort();

            //print header
            PrintMedias media = handler.PrintMedia;
            // An empty header print object is added before the column heading row.
            handler.AddPrintObject(new HeaderPrintObject("", false, media));
            ColumnPrinter[] columns = new ColumnPrinter[4];
            columns[0] = new ColumnPrinter(handler.GetString("CLUB.Text"), 0, 20, 1, StringAlignment.Near, media);
            if (relay)
            {
                columns[1] = new ColumnPrinter(handler.GetString("TEAMS.Text"), 20, 50, 5, StringAlignment.Center, media);
            }
            else
            {
                columns[1] = new ColumnPrinter(handler.GetString("COMPETITORS.Text"), 20, 50, 5, StringAlignment.Center, media);
            }
            columns[2] = new ColumnPrinter(handler.GetString("FEES.Text"), 50, 75, 1, StringAlignment.Center, media);
            columns[3] = new ColumnPrinter(handler.GetString("LOAN_CARDS.Text"), 75, 100, 1, StringAlignment.Center, media);
            handler.AddPrintObject(new MultiColumnPrintObject(columns));
            handler.AddPrintObject(new EmptyPrintObject());

            //print all persons grouped by clubs
            foreach (string club in clubs)
            {
                // These accumulators are reset for each club, so every row shows totals for that
                // club only.
                int entrantCount = 0;
                double fees = 0.0;
                int loanCount = 0;
                string sql = "";
                if (relay)
                {
                    // The club name goes through Utilities.FormatDatabaseString before it is
                    // passed as the team filter, just as it does before being placed in the quoted
                    // SQL below.
                    List<Team> teams = handler.Db.GetTeams(0, Utilities.FormatDatabaseString(club));
                    entrantCount = teams.Count;
                    foreach (Team t in teams)
                    {
                        // Late registration of a team is taken from its first member only. With no
                        // members the team stays on the normal fee.
                        bool lateReg = false;
                        List<Person> teamPersons = handler.Db.GetPersonsOfTeam(t.Id);
                        foreach (Person p in teamPersons)
                        {
                            if (p.LoanCard)
                            {
                                loanCount++;
                            }
                            // This check sits inside the member loop, so it runs once per member
                            // and always reads the same first member.
                            if (teamPersons.Count > 0)
                            {
                                lateReg = teamPersons[0].LateRegistered;
                            }
                        }
                        // Fees are looked up by the team's CategoryId in the handler's
                        // CategoryFees and CategoryLateFees tables and cast to double. The late
                        // fee replaces the normal fee instead of being added to it.
                        double feeAmount = (double)handler.CategoryFees[t.CategoryId];
                        if (lateReg)
                        {
                            feeAmount = (double)handler.CategoryLateFees[t.CategoryId];
                        }
                        fees += feeAmount;
                    }
                }
                else
                {
                    // Individual mode selects PERSON_DAY rows joined to PERSON for the club. With
                    // allDays a person with several days gives several rows, each counted as an
                    // entrant.
                    if (allDays)
                    {
                        sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                                            " WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID", Utilities.FormatDatabaseString(club));
                    }
                    else
                    {
                        sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                                            " WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", Utilities.FormatDatabaseString(club), Database.CurrentCompetitionDay.CompetitionDay);
                    }
                    // This reuses the persons variable that held the full list. The header has
                    // already been printed from the earlier value.
                    persons = handler.Db.GetPersonsBySql(sql, allDays);
                    if (persons != null)
                    {
                        entrantCount = persons.Length;
                        foreach (Person p in persons)
                        {
                            if (p.HasLoancardInAnyDay())
                            {
                                loanCount++;
                            }
                            // The fee per row is worked out by the handler's CalculateFee, so the
                            // column matches whatever fee rule the handler applies to a person.
                            fees += handler.CalculateFee(p);
                        }
                    }
                }

                // fees.ToString() uses the current culture's default double format. For example,
                // 150.5 prints as "150.5" or "150,5" depending on the system culture.
                columns = new ColumnPrinter[4];
                columns[0] = new ColumnPrinter(club, 0, 20, 1, StringAlignment.Near, media);
                columns[1] = new ColumnPrinter(entrantCount.ToString(), 20, 50, 5, StringAlignment.Center, media);
                columns[2] = new ColumnPrinter(fees.ToString(), 50, 75, 1, StringAlignment.Center, media);
                columns[3] = new ColumnPrinter(loanCount.ToString(), 75, 100, 1, StringAlignment.Center, media);
                handler.AddPrintObject(new MultiColumnPrintObject(columns));
            }
            // The end object closes the club table that the column heading started.
            handler.AddPrintObject(new EndPrintObject(false, media));
        }

        /// <summary>
        /// Print control codes for all courses
        /// </summary>
        private static void PrintCoursesData(IPrintHandler handler, bool allDays, Course[] allCourses, PrintMedias printMedia)
        {
            // Prints, for each course, a bold heading followed by lines that pair the course's
            // category names with its control codes. The whole section is skipped for HTML output
            // or when there are no courses.
            if (allCourses != null && printMedia != PrintMedias.EHtml)
            {
                handler.AddPrintObject(new HeaderPrintObject("", false, printMedia, true));

                foreach (Course c in allCourses)
                {
                    string courseName = c.Name;
                    if (allDays)
                    {
                        // In whole-competition output the course's CompetitionId is appended in
                        // brackets, for example "Long  [2]".
                        courseName += "  [" + c.CompetitionId + "]";
                    }
                    // The heading object is kept in a variable so that each line printed under it
                    // can be counted on it.
                    BoldHeaderPrintObject start = new BoldHeaderPrintObject(handler.GetString("COURSE2.Text") + " " + courseName, 
                                                                                false, printMedia);
                    handler.AddPrintObject(start);

                    // Courses with no categories print only the heading and get no lines or
                    // trailing empty line.
                    Category[] categories = handler.Db.GetCategoriesOfCourse(c.Id);
                    if (categories != null && categories.Length > 0)
                    {
                        // Gather name of all categories
                        List<string> cats = new List<string>();
                        foreach (Category cat in categories)
                        {
                            // A category with more than one subcategory is listed once per
                            // subcategory that uses this course, named as "category-subcategory".
                            // For example, H21 with subcategories A and B where only A uses the
                            // course gives "H21-A". A category with one or no subcategories is
                            // listed by its own name.
                            if (cat.SubCategories.Count > 1)
                            {
                                foreach (SubCategory sub in cat.SubCategories.Values)
                                {
                                    if (sub.CourseIdList.Contains(c.Id))
                                    {
                                        cats.Add(cat.Name + "-" + sub.Name);
                                    }
                                }
                            }
                            else
                            {
                                cats.Add(cat.Name);
                            }
                        }

                        // Determine which needs the most lines
                        int lineCount = c.ControlPoints.Count;
                        if (cats.Count > lineCount)
                        {
                            lineCount = cats.Count;
                        }

                        // Print all lines
                        for (int i = 0; i < lineCount; i++)
                        {
                            ColumnPrinter[] columns = new ColumnPrinter[4];
                            // The "categories" and "control codes" labels appear only on the first
                            // line, and later lines leave those two label columns blank.
                            if (i == 0)
                            {
                                columns[0] = new ColumnPrinter(handler.GetString("CATEGORIES2.Text"), 0, 15, 1, StringAlignment.Near, printMedia);
                                columns[2] = new ColumnPrinter(handler.GetString("CONTROLCODES.Text"), 60, 80, 1, StringAlignment.Near, printMedia);
                            }
                            else
                            {
                                columns[0] = new ColumnPrinter("", 0, 15, 1, StringAlignment.Near, printMedia);
                                columns[2] = new ColumnPrinter("", 60, 80, 1, StringAlignment.Near, printMedia);
                            }
                            if (i < cats.Count)
                            {
                                columns[1] = new ColumnPrinter(cats[i], 15, 60, 1, StringAlignment.Near, printMedia);
                            }
                            else
                            {
                                columns[1] = new ColumnPrinter("", 15, 60, 1, StringAlignment.Near, printMedia);
                            }
                            // Control points are read by position through ControlPoints.Values, so
                            // codes print in the collection's stored order.
                            if (i < c.ControlPoints.Count)
                            {
                                columns[3] = new ColumnPrinter(c.ControlPoints.Values[i].Controlcode, 80, 100, 1, StringAlignment.Near, printMedia);
                            }
                            else
                            {
                                columns[3] = new ColumnPrinter("", 80, 100, 1, StringAlignment.Near, printMedia);
                            }
                            handler.AddPrintObject(new MultiColumnPrintObject(columns));
                            // Each line added under the heading raises the heading's same-page
                            // count, and so does the trailing empty line below.
                            start.IncreaseSamePageCount();
                        }
                        // The empty object separates one course block from the next.
                        handler.AddPrintObject(new EmptyPrintObject(printMedia));
                        start.IncreaseSamePageCount();
                    }
                }
                handler.AddPrintObject(new EndPrintObject(false, printMedia));
            }
        }

        /// <summary>
        /// Print course information
        /// </summary>
        private static void PrintCourseInfo(IPrintHandler handler, bool allDays, Course[] allCourses, ref int courseClimbItemIndex, PrintMedias printMedia)
        {
            //print all courses
            if (allCourses != null)
            {
                // Prints one row per course with its entrant count, length, control count and
                // climb. hadClimb records whether any course has a climb above zero.
                bool hadClimb = false;
                //print table header
                handler.AddPrintObject(new EmptyPrintObject());
                handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("COURSE_DATA.Text"), false, printMedia, true));
                handler.AddPrintObject(new EmptyPrintObject());
                // Adds the three objects just printed, so the counter now equals the index of the
                // column header row added next.
                courseClimbItemIndex += 3;

                ColumnPrinter[] columns = new ColumnPrinter[5];
                columns[0] = new ColumnPrinter(handler.GetString("COURSE2.Text"), 0, 35, 1, StringAlignment.Near, printMedia);
                columns[1] = new ColumnPrinter(handler.GetString("COMPETITORS.Text"), 35, 52, 1, StringAlignment.Center, printMedia);
                columns[2] = new ColumnPrinter(handler.GetString("LENGHTS.Text"), 52, 67, 1, StringAlignment.Center, printMedia);
                columns[3] = new ColumnPrinter(handler.GetString("CONTROL_COUNT.Text"), 67, 84, 1, StringAlignment.Center, printMedia);
                columns[4] = new ColumnPrinter(handler.GetString("CLIMB_SUM.Text"), 84, 100, 1, StringAlignment.Center, printMedia);
                // This is the row that is fetched again by courseClimbItemIndex when no course has
                // any climb.
                handler.AddPrintObject(new MultiColumnPrintObject(columns));

                foreach (Course c in allCourses)
                {
                    columns = new ColumnPrinter[5];
                    string courseName = c.Name;
                    // In whole-competition output the course's competition id is added in brackets
                    // to tell its rows apart.
                    if (allDays)
                    {
                        courseName += "  [" + c.CompetitionId + "]";
                    }
                    columns[0] = new ColumnPrinter(courseName, 0, 35, 1, StringAlignment.Near, printMedia);

                    //get all entrants for all categories of course
                    List<Person> entrants = new List<Person>();
                    // Entrants are gathered from every category run on this course into one list.
                    // Contains stops a person reached through several categories or subcategories
                    // from being counted twice.
                    Category[] cats = handler.Db.GetCategoriesOfCourse(c.Id);
                    if (cats != null)
                    {
                        foreach (Category cat in cats)
                        {
                            // A category with several subcategories is handled per subcategory,
                            // and only subcategories whose CourseIdList includes this course are
                            // used.
                            if (cat.SubCategories.Count > 1)
                            {
                                foreach (SubCategory sub in cat.SubCategories.Values)
                                {
                                    if (sub.CourseIdList.Contains(c.Id))
                                    {
                                        // The number of courses of the subcategory decides the
                                        // query. If it has several, only entrants assigned to this
                                        // course are taken. If it has one, every entrant of the
                                        // subcategory counts.
                                        Course[] coursesOfSubcat = handler.Db.GetCoursesOfSubcategory(sub.Id);
                                        if (coursesOfSubcat != null)
                                        {
                                            if (coursesOfSubcat.Length > 1)
                                            {
                                                string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                                            " WHERE pd.COURSEID = {0} AND pd.SUBCATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}",
                                                                            c.Id, sub.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                                // For allDays the same query is rebuilt with the
                                                // course's own CompetitionId instead of the current
                                                // day, so each course counts entrants of its own
                                                // day.
                                                if (allDays)
                                                {
                                                    sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                                                                        " WHERE pd.COURSEID = {0} AND pd.SUBCATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}",
                                                                        c.Id, sub.Id, c.CompetitionId);
                                                }
                                                Person[] persons = handler.Db.GetPersonsBySql(sql);
                                                if (persons != null)
                                                {
                                                    foreach (Person p in persons)
                                                    {
                                                        // This deduplication relies on Person equality as
                                                        // implemented by Contains. It is a linear search, so
                                                        // each course costs time in proportion to the square
                                                        // of its entrant count.
                                                        if (!entrants.Contains(p))
                                                        {
                                                            entrants.Add(p);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // When the subcategory has a single course, every
                                                // entrant of that subcategory on the chosen day is
                                                // taken without a course filter.
                                                string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                                            " WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}",
                                                                            sub.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                                if (allDays)
                                                {
                                                    sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                                                                        " WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}",
                                                                        sub.Id, c.CompetitionId);
                                                }
                                                Person[] persons = handler.Db.GetPersonsBySql(sql);
                                                if (persons != null)
                                                {
                                                    foreach (Person p in persons)
                                                    {
                                                        if (!entrants.Contains(p))
                                                        {
                                                            entrants.Add(p);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A category with one subcategory reads it at position 0, so this
                                // path needs SubCategories to hold at least one entry.
                                SubCategory sub = cat.SubCategories.Values[0];
                                Course[] coursesOfSubcat = handler.Db.GetCoursesOfSubcategory(sub.Id);
                                if (coursesOfSubcat != null)
                                {
                                    // With several courses in the subcategory, entrants are
                                    // filtered by COURSEID alone, because the category has only
                                    // the one subcategory.
                                    if (coursesOfSubcat.Length > 1)
                                    {
                                        string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                                        " WHERE pd.COURSEID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}",
                                                                    c.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                        if (allDays)
                                        {
                                            sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                                                                " WHERE pd.COURSEID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}",
                                                                c.Id, c.CompetitionId);
                                        }
                                        Person[] persons = handler.Db.GetPersonsBySql(sql);
                                        if (persons != null)
                                        {
                                            foreach (Person p in persons)
                                            {
                                                if (!entrants.Contains(p))
                                                {
                                                    entrants.Add(p);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With a single course, entrants are fetched by category
                                        // instead of by course.
                                        Person[] persons = null;
                                        // pass currentCompetitionId for correct resultset
                                        if (allDays)
                                        {
                                            // For allDays, GetPersonsOfDay gets a Day built from
                                            // the course's CompetitionId for both arguments, which
                                            // gives the result set for that course's day.
                                            persons = handler.Db.GetPersonsOfDay(cat.Id, string.Empty, false, false, new DataAccessLayer.Day(c.CompetitionId, c.CompetitionId));
                                        }
                                        else
                                        {
                                            persons = handler.Db.GetPersonsOfCurrentDay(cat.Id, "");
                                        }
                                        if (persons != null)
                                        {
                                            foreach (Person p in persons)
                                            {
                                                if (!entrants.Contains(p))
                                                {
                                                    entrants.Add(p);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //calculate other columns
                    int lenght = c.ControlPoints.Count - 1;
                    columns[1] = new ColumnPrinter(entrants.Count.ToString(), 35, 52, 1, StringAlignment.Center, printMedia);
                    // The length is formatted with two decimals, for example 5.4 prints as "5.40".
                    columns[2] = new ColumnPrinter(string.Format("{0:0.00}", c.Length), 52, 67, 1, StringAlignment.Center, printMedia);
                    // The control count is one less than the number of ControlPoints entries. For
                    // example, 14 entries print as 13.
                    columns[3] = new ColumnPrinter(lenght.ToString(), 67, 84, 1, StringAlignment.Center, printMedia);
                    // Zero or negative climb leaves the cell empty, and only a positive climb sets
                    // hadClimb.
                    if (c.ClimbAmount > 0)
                    {
                        columns[4] = new ColumnPrinter(c.ClimbAmount.ToString(), 84, 100, 1, StringAlignment.Center, printMedia);
                        hadClimb = true;
                    }
                    else
                    {
                        columns[4] = new ColumnPrinter("", 84, 100, 1, StringAlignment.Center, printMedia);
                    }
                    handler.AddPrintObject(new MultiColumnPrintObject(columns));
                }

                // When no course had a climb, the climb heading is blanked as well. Every data
                // cell in that column is already empty, so the whole column prints blank.
                if (!hadClimb)
                {
                    //if there were no climb items
                    //- remove this column
                    try
                    {
                        IPrintable info = null;
                        // The header row is fetched by the index that the category and fee
                        // sections accumulated. Any exception from the lookup or the cast is
                        // swallowed, so the table is still closed.
                        handler.GetPrintObject(ref info, courseClimbItemIndex);
                        if (info != null)
                        {
                            ColumnPrinter column = null;
                            ((MultiColumnPrintObject)info).GetColumn(ref column, 4);
                            if (column != null)
                            {
                                column.Text = "";
                            }
                        }
                    }
                    catch { }
                }

                //end column table
                handler.AddPrintObject(new EndPrintObject(false, printMedia));
            }
        }

        /// <summary>
        /// Print fee info for all categories
        /// </summary>
        /// <param name="allDays"></param>
        private static void PrintFeesInfo(IPrintHandler handler, bool allDays, bool relay, List<CombinedCategory> cats, 
                                            ref int courseClimbItemIndex, PrintMedias printMedia)
        {
            //calculate fees
            Dictionary<string, int> fees = new Dictionary<string, int>();
            // Counts entrants per fee amount and sums all fees. The dictionary key is the amount
            // as text and the value is how many entrants pay it. For example, two normal entries
            // at 20 and one late entry at 30 give {"20": 2, "30": 1} and a total of 70.
            double totalFee = 0.0;
            // Each combined category is expanded into its per-day categories, and the dictionary
            // key gives the day used for the late check.
            foreach (CombinedCategory categories in cats)
            {
                foreach (int day in categories.Categories.Keys)
                {
                    Category cat = categories.Categories[day];
                    // Categories with no positive base fee are skipped entirely, so their late fee
                    // is never counted either.
                    if (cat.FeeAmount > 0)
                    {
                        if (relay)
                        {
                            // Relay registrations
                            CalculateRelayFees(cat, handler, fees, ref totalFee);
                        }
                        else
                        {
                            // Individual registrations
                            CalculatePersonalFees(cat, handler, allDays, day, fees, ref totalFee);
                        }
                    }
                }
            }

            //print fee info
            if (fees.Count > 0 && printMedia != PrintMedias.EHtml)
            {
                // The fee table is skipped for HTML or when nothing was counted. In those cases
                // the counter is not changed, which keeps it equal to the number of objects
                // actually added.
                handler.AddPrintObject(new EmptyPrintObject());
                handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("FEES.Text"), false, printMedia, true));
                handler.AddPrintObject(new EmptyPrintObject());

                // Counts the empty, bold header and empty objects just added.
                courseClimbItemIndex += 3;
                foreach (string fee in fees.Keys)
                {
                    ColumnPrinter[] columns = new ColumnPrinter[3];
                    // Each row reads as count, "x", amount, for example "2 x 20", and the count is
                    // right-aligned.
                    columns[0] = new ColumnPrinter(fees[fee].ToString(), 0, 10, 1, StringAlignment.Far, printMedia);
                    columns[1] = new ColumnPrinter("x", 11, 12, 1, StringAlignment.Center, printMedia);
                    columns[2] = new ColumnPrinter(fee, 13, 100, 1, StringAlignment.Near, printMedia);
                    handler.AddPrintObject(new MultiColumnPrintObject(columns));

                    // One print object is added per distinct fee amount, so the counter rises by
                    // one each time.
                    courseClimbItemIndex++;
                }

                // Always print sum
                if (totalFee > 0)
                {
                    // The total adds two objects, an empty spacer and a data pair, and the counter
                    // rises by two to match.
                    handler.AddPrintObject(new EmptyPrintObject(printMedia));
                    handler.AddPrintObject(new DataPairPrintObject(handler.GetString("TOTAL2.Text") + ":", totalFee.ToString(), 0, 20, 1, printMedia));

                    courseClimbItemIndex += 2;
                }

                // The end object is the last fee object, so the counter rises by one more.
                handler.AddPrintObject(new EndPrintObject(false, printMedia));
                courseClimbItemIndex++;
            }
        }

        /// <summary>
        /// Adds one entry per team of the category to the fee counts and the running total. A team
        /// pays the late fee when its first member is marked late registered, and otherwise pays
        /// the normal fee.
        /// </summary>
        private static void CalculateRelayFees(Category cat, IPrintHandler handler, Dictionary<string, int> fees, ref double totalFee)
        {
            foreach (Team t in handler.Db.GetTeams(cat.Id, ""))
            {
                bool lateReg = false;
                List<Person> teamPersons = handler.Db.GetPersonsOfTeam(t.Id);
                // A team with no members is charged the normal fee.
                if (teamPersons.Count > 0)
                {
                    lateReg = teamPersons[0].LateRegistered;
                }
                if (lateReg)
                {
                    // The amount's ToString() is the dictionary key, so different categories with
                    // equal fees share one row. The total gets the same amount whether the key is
                    // new or existing.
                    if (fees.ContainsKey(cat.LateFeeAmount.ToString()))
                    {
                        int entrantCount = fees[cat.LateFeeAmount.ToString()];
                        fees[cat.LateFeeAmount.ToString()] = (entrantCount + 1);
                        totalFee += cat.LateFeeAmount;
                    }
                    else
                    {
                        fees.Add(cat.LateFeeAmount.ToString(), 1);
                        totalFee += cat.LateFeeAmount;
                    }
                }
                else
                {
                    if (fees.ContainsKey(cat.FeeAmount.ToString()))
                    {
                        int entrantCount = fees[cat.FeeAmount.ToString()];
                        fees[cat.FeeAmount.ToString()] = (entrantCount + 1);
                        totalFee += cat.FeeAmount;
                    }
                    else
                    {
                        fees.Add(cat.FeeAmount.ToString(), 1);
                        totalFee += cat.FeeAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one entry per person row of the category to the fee counts and the running total.
        /// The category and day passed in decide between the normal and the late fee.
        /// </summary>
        private static void CalculatePersonalFees(Category cat, IPrintHandler handler, bool allDays, int day, Dictionary<string, int> fees, ref double totalFee)
        {
            // The query filters on category id only. The category object itself belongs to one
            // day, and the day argument is used only for the late check.
            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd "
                                            + " WHERE pd.CATEGORYID = {0} AND pd.PERSON_ID = p.ID", cat.Id);
            Person[] persons = handler.Db.GetPersonsBySql(sql, allDays);
            if (persons != null && persons.Length > 0)
            {
                foreach (Person p in persons)
                {
                    // Lateness is checked for the specific day of this category, so a person late
                    // on one day and on time on another pays differently per day.
                    if (p.IsLateForDay(day))
                    {
                        if (fees.ContainsKey(cat.LateFeeAmount.ToString()))
                        {
                            int entrantCount = fees[cat.LateFeeAmount.ToString()];
                            fees[cat.LateFeeAmount.ToString()] = (entrantCount + 1);

                            totalFee += cat.LateFeeAmount;
                        }
                        else
                        {
                            fees.Add(cat.LateFeeAmount.ToString(), 1);

                            totalFee += cat.LateFeeAmount;
                        }
                    }
                    else
                    {
                        if (fees.ContainsKey(cat.FeeAmount.ToString()))
                        {
                            int entrantCount = fees[cat.FeeAmount.ToString()];
                            fees[cat.FeeAmount.ToString()] = (entrantCount + 1);

                            totalFee += cat.FeeAmount;
                        }
                        else
                        {
                            fees.Add(cat.FeeAmount.ToString(), 1);

                            totalFee += cat.FeeAmount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Print info for all categories
        /// Name|Competitors|Days|lenght|controlcount|start|climb|prize
        /// </summary>
        /// <param name="allDays">True for entire competition, false for current competition day</param>
        private static void PrintCategoryInfo(IPrintHandler handler, bool allDays, bool relay, List<CombinedCategory> cats,
                                                ref int courseClimbItemIndex, PrintMedias printMedia)
        {
            //print table header
            handler.AddPrintObject(new EmptyPrintObject());
            // Prints the category table: name, entrant or team count, then either days (whole
            // competition) or lengths, control counts and start numbers (one day), followed by
            // climb and prizes. Climb and prize headings are blanked afterwards when no row has a
            // value.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CATEGORY_INFO.Text"), false, printMedia));
            handler.AddPrintObject(new EmptyPrintObject());
            // Counts the empty, bold header and empty objects. The column header row that follows
            // therefore sits at index 3, the index read back at the end.
            courseClimbItemIndex += 3;

            ColumnPrinter[] columns = new ColumnPrinter[7];
            columns[0] = new ColumnPrinter(handler.GetString("CATEGORY.Text"), 0, 15, 1, StringAlignment.Near, printMedia);
            if (relay)
            {
                columns[1] = new ColumnPrinter(handler.GetString("TEAMS.Text"), 15, 32, 1, StringAlignment.Center, printMedia);
            }
            else
            {
                columns[1] = new ColumnPrinter(handler.GetString("COMPETITORS.Text"), 15, 32, 1, StringAlignment.Center, printMedia);
            }
            // In whole-competition output the length, control and start headings are blank,
            // because those rows print only name, count and days.
            if (allDays)
            {
                columns[2] = new ColumnPrinter(handler.GetString("COLUMN_DAYS.Text"), 32, 47, 1, StringAlignment.Center, printMedia);
                columns[3] = new ColumnPrinter("", 47, 64, 1, StringAlignment.Center, printMedia);
                columns[4] = new ColumnPrinter("", 64, 75, 1, StringAlignment.Center, printMedia);
            }
            else
            {
                columns[2] = new ColumnPrinter(handler.GetString("LENGHTS.Text"), 32, 47, 1, StringAlignment.Center, printMedia);
                columns[3] = new ColumnPrinter(handler.GetString("CONTROL_COUNT.Text"), 47, 64, 1, StringAlignment.Center, printMedia);
                columns[4] = new ColumnPrinter(handler.GetString("START2.Text"), 64, 75, 1, StringAlignment.Center, printMedia);
            }
            columns[5] = new ColumnPrinter(handler.GetString("CLIMB_SUM.Text"), 75, 86, 1, StringAlignment.Center, printMedia);
            columns[6] = new ColumnPrinter(handler.GetString("PRIZES_COUNT.Text"), 86, 100, 1, StringAlignment.Center, printMedia);
            handler.AddPrintObject(new MultiColumnPrintObject(columns));
            // Counts the column header row.
            courseClimbItemIndex++;

            //collect flags to determine which columns to show for all categories
            bool hasClimb = false;
            // Both flags stay false in whole-competition output, because that branch never sets
            // them. The climb and prize headings are then always blanked.
            bool hasPrize = false;
            // The number of competition days is passed to GetDays to build the days column.
            int dayCount = handler.Db.GetDayCount();

            //print all categories
            foreach (CombinedCategory combCat in cats)
            {
                // Each combined category gets a single row whose count spans every merged category
                // id across all days.
                if (allDays)
                {
                    string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID IN ({0})", combCat.IdsForSql);
                    int competitionCount = handler.Db.GetCountBySql(sql);
                    columns = new ColumnPrinter[3];
                    columns[0] = new ColumnPrinter(combCat.Name, 0, 15, 1, StringAlignment.Near, printMedia);
                    columns[1] = new ColumnPrinter(competitionCount.ToString(), 15, 32, 1, StringAlignment.Center, printMedia);
                    // GetDays receives the total day count and true to produce the text for the
                    // days column.
                    columns[2] = new ColumnPrinter(combCat.GetDays(dayCount, true), 32, 47, 1, StringAlignment.Center, printMedia);
                    handler.AddPrintObject(new MultiColumnPrintObject(columns));
                    courseClimbItemIndex++;
                }
                else
                {
                    // In single-day output each subcategory of the combined category gets its own
                    // row. A category whose only subcategory has an empty name is printed as a
                    // plain category row.
                    for (int i = 0; i < combCat.SubCategories.Count; i++)
                    {
                        SubCategory subCat = combCat.SubCategories.Values[i];
                        //get climb amount range
                        string s = "";
                        // -1 marks that no course has been read yet. If none of the subcategory's
                        // courses is found, both values stay -1 and the climb cell is empty.
                        int minClimbAmount = -1;
                        int maxClimbAmount = -1;
                        for (int k = 0; k < subCat.CourseIdList.Count; k++)
                        {
                            Course course = handler.Db.GetCourseByPrimaryKey((int)subCat.CourseIdList[k]);
                            if (course != null)
                            {
                                int currentClimb = course.ClimbAmount;
                                // The first course found always sets the minimum, and later
                                // courses replace it only when their climb is lower.
                                if (currentClimb < minClimbAmount || minClimbAmount == -1)
                                {
                                    minClimbAmount = currentClimb;
                                }
                                if (currentClimb > maxClimbAmount)
                                {
                                    maxClimbAmount = currentClimb;
                                }
                            }
                        }
                        // Differing climbs print as a range. For example, 120 and 150 give
                        // "120-150". Equal positive climbs print as a single value, such as "80",
                        // and all-zero climbs leave the cell empty.
                        if (minClimbAmount != maxClimbAmount)
                        {
                            //there was different climb amounts
                            s = minClimbAmount.ToString() + "-" + maxClimbAmount.ToString();
                        }
                        else if(minClimbAmount > 0)
                        {
                            //print min
                            s = minClimbAmount.ToString();
                        }
                        //check climb flag
                        if (s != "")
                        {
                            hasClimb = true;
                        }

                        //print row
                        columns = new ColumnPrinter[7];
                        string catName = combCat.Name;
                        // The count covers all entrants of the category on the current day.
                        string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}", 
                                                    combCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                        if (relay)
                        {
                            // In relay mode the count is the number of teams of the category.
                            sql = string.Format("SELECT COUNT(*) FROM TEAM WHERE CATEGORY_ID = {0}", combCat.Id);
                        }
                        int count = handler.Db.GetCountBySql(sql);
                        // An empty subcategory name marks a category without subcategories, and it
                        // is printed on one row including its prize.
                        if (subCat.Name == "")
                        {
                            //no subcat
                            columns[0] = new ColumnPrinter(catName, 0, 15, 1, StringAlignment.Near, printMedia);
                            columns[1] = new ColumnPrinter(count.ToString(), 15, 32, 1, StringAlignment.Center, printMedia);

                            //prize can be positive or negative
                            string prizeSum = "";
                            // A positive PrizeAmount is a fixed number of prizes, printed as is.
                            if (combCat.PrizeAmount > 0)
                            {
                                prizeSum = combCat.PrizeAmount.ToString();
                                hasPrize = true;
                            }
                            else if(combCat.PrizeAmount < 0)
                            {
                                // A negative PrizeAmount is a percentage of the count. For
                                // example, 25 entrants with -20 give Math.Round(25 × 0.20) = 5,
                                // printed as "5 (20%)". Math.Round uses banker's rounding, so 2.5
                                // becomes 2.
                                int realPrizeAmount = (int)Math.Round(count * ((double)-combCat.PrizeAmount / 100.0));
                                prizeSum = string.Format("{0} ({1}%)", realPrizeAmount, -combCat.PrizeAmount);
                                hasPrize = true;
                            }

                            // Prints the subcategory's start number, the climb text and the prize
                            // text in columns 4 to 6.
                            columns[4] = new ColumnPrinter(subCat.StartNumber.ToString(), 64, 75, 1, StringAlignment.Center, printMedia);
                            columns[5] = new ColumnPrinter(s, 75, 86, 1, StringAlignment.Center, printMedia);
                            columns[6] = new ColumnPrinter(prizeSum, 86, 100, 1, StringAlignment.Center, printMedia);
                        }
                        else
                        {
                            //has subcat
                            if (i == 0)
                            {
                                //first one
                                ColumnPrinter[] extracolumns = new ColumnPrinter[7];
                                // Before the first subcategory, a summary row with the category
                                // name, its total count and any fixed prize is printed, with the
                                // remaining columns blank. Percentage prizes are not shown for
                                // categories with subcategories.
                                extracolumns[0] = new ColumnPrinter(catName, 0, 15, 1, StringAlignment.Near, printMedia);
                                extracolumns[1] = new ColumnPrinter(count.ToString(), 15, 32, 1, StringAlignment.Center, printMedia);

                                //prize
                                string prizeSum = "";
                                if (combCat.PrizeAmount > 0)
                                {
                                    prizeSum = combCat.PrizeAmount.ToString();
                                    hasPrize = true;
                                }

                                extracolumns[2] = new ColumnPrinter("", 32, 47, 1, StringAlignment.Center, printMedia);
                                extracolumns[3] = new ColumnPrinter("", 47, 64, 1, StringAlignment.Center, printMedia);
                                extracolumns[4] = new ColumnPrinter("", 64, 75, 1, StringAlignment.Center, printMedia);
                                extracolumns[5] = new ColumnPrinter("", 75, 86, 1, StringAlignment.Center, printMedia);
                                extracolumns[6] = new ColumnPrinter(prizeSum, 86, 100, 1, StringAlignment.Center, printMedia);

                                handler.AddPrintObject(new MultiColumnPrintObject(extracolumns));
                                courseClimbItemIndex++;
                            }
                            // Subcategory rows count PERSON_DAY rows of that subcategory for the
                            // current day. This replaces the category count, and in relay mode it
                            // replaces the team count.
                            count = handler.Db.GetCountBySql(string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.SUBCATEGORYID = {0} AND pd.COMPETITION_ID = {1}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay));
                            catName += "-" + subCat.Name;
                            columns[0] = new ColumnPrinter("  " + catName, 0, 15, 1, StringAlignment.Near, printMedia);
                            columns[1] = new ColumnPrinter(count.ToString(), 15, 32, 1, StringAlignment.Center, printMedia);

                            columns[4] = new ColumnPrinter(subCat.StartNumber.ToString(), 64, 75, 1, StringAlignment.Center, printMedia);
                            columns[5] = new ColumnPrinter(s, 75, 86, 1, StringAlignment.Center, printMedia);
                            columns[6] = new ColumnPrinter("", 86, 100, 1, StringAlignment.Center, printMedia);
                        }

                        //get length and controlcount
                        Course[] courses = handler.Db.GetCoursesOfSubcategory(subCat.Id);
                        // Each course of the subcategory adds its length and control count, so a
                        // subcategory with two courses shows, for example, "5.40 ; 6.10" and "12 ;
                        // 14".
                        if (courses != null)
                        {
                            string lenghts = "";
                            string controls = "";
                            for (int j = 0; j < courses.Length; j++)
                            {
                                Course course = courses[j];
                                // The " ; " separator goes before every course but the first, so
                                // the text never starts with a separator.
                                if (j != 0)
                                {
                                    lenghts += " ; ";
                                    controls += " ; ";
                                }
                                lenghts += string.Format("{0:0.00}", course.Length);
                                // The control count here is also ControlPoints.Count minus one,
                                // matching the course table.
                                controls += (course.ControlPoints.Count - 1).ToString();
                            }
                            columns[2] = new ColumnPrinter(lenghts, 32, 47, 1, StringAlignment.Center, printMedia);
                            columns[3] = new ColumnPrinter(controls, 47, 64, 1, StringAlignment.Center, printMedia);
                        }
                        else
                        {
                            columns[2] = new ColumnPrinter("", 32, 47, 1, StringAlignment.Center, printMedia);
                            columns[3] = new ColumnPrinter("", 47, 64, 1, StringAlignment.Center, printMedia);
                        }
                        // The data row is added and counted, which keeps the counter in step with
                        // the objects added.
                        handler.AddPrintObject(new MultiColumnPrintObject(columns));
                        courseClimbItemIndex++;
                    }
                }
            }

            //if there were no climb items
            //- remove this column
            //if there were no prizes
            //- remove this column
            if (!hasClimb || !hasPrize)
            {
                // Any exception from fetching the header row or from the cast is swallowed, so the
                // table is still closed and the counter still rises.
                try
                {
                    IPrintable info = null;
                    // Index 3 is the column header row of this table, following the empty, bold
                    // header and empty objects added first.
                    handler.GetPrintObject(ref info, 3);
                    if (info != null)
                    {
                        ColumnPrinter column = null;
                        // A blank heading matches the blank data cells, so the climb column prints
                        // empty from top to bottom.
                        if (!hasClimb)
                        {
                            ((MultiColumnPrintObject)info).GetColumn(ref column, 5);
                            if (column != null)
                            {
                                column.Text = "";
                            }
                        }
                        if (!hasPrize)
                        {
                            ((MultiColumnPrintObject)info).GetColumn(ref column, 6);
                            if (column != null)
                            {
                                column.Text = "";
                            }
                        }
                    }
                }
                catch { }
            }

            //end first column table
            handler.AddPrintObject(new EndPrintObject(false, printMedia));
            // Counts the end object, so the fee section starts counting from the next object's
            // index.
            courseClimbItemIndex++;
        }
    }
}
