/*
 * Builds start-list reports by appending print objects (headers, person rows, multi-column rows,
 * empty spacers and end markers) to an IPrintHandler, which also supplies database access,
 * localized strings, the print media and layouts. Lists can be grouped by category, by start
 * number, by club, by course or as relay teams, and each public entry point writes a title header
 * before its group sections. Most sections follow one pattern: in HTML an optional row of links to
 * numbered anchors, then per group a bold header, the rows whose count is added to the header's
 * same-page count so they stay with it, and an EndPrintObject. Competitors come through
 * handler.Db, often with SQL built here for the day in Database.CurrentCompetitionDay, and are
 * sorted with comparers passed in or chosen here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Holds no fields of its own; every method works only through its arguments, the handler and
    /// the static current competition day.
    /// </summary>
    class StartTimesPrinter
    {
        /// <summary>
        /// Reads categorie- and subcategories parameters
        /// </summary>
        public static void PrintStartListByCategory(PrintParameters parameters, IPrintHandler handler)
        {
            // Relay lists take the team-based path and skip the per-person category printing
            // below.
            if (parameters.Relay)
            {
                PrintTeamStartListByCategory(parameters, handler);
                return;
            }
            // The two branches differ only in the sorter argument. OrderBySql is inserted verbatim
            // after ORDER BY in the SQL that DoCategoryPrint builds, so it must be a valid SQL
            // ordering expression.
            if (parameters.PersonSorter == null)
            {
                DoCategoryPrint(parameters.OrderBySql, null, 
                    parameters.RequireNewPage, 
                    parameters.PrintMultiCourses,
                    parameters.SelectedCategories, 
                    handler,
                    parameters.AllDays,
                    parameters.CompetitionStartTime);
            }
            else
            {
                DoCategoryPrint(parameters.OrderBySql, parameters.PersonSorter,
                    parameters.RequireNewPage, 
                    parameters.PrintMultiCourses,
                    parameters.SelectedCategories, 
                    handler,
                    parameters.AllDays,
                    parameters.CompetitionStartTime);
            }
        }

        /// <summary>
        /// Prints every competitor of the current day as one flat list ordered by CompnoComparer,
        /// each row labelled with its category and subcategory name from the handler, with no
        /// grouping at all.
        /// </summary>
        public static void PrintAllCompetitors(IPrintHandler handler)
        {
            // Read once so that every row uses the same seconds setting.
            bool printSeconds = handler.PrintSeconds();
            AddStartlistHeader(handler); 
            PrintMedias printMedia = handler.PrintMedia;
            Person[] persons = handler.Db.GetAllPersonsOfCurrentDay();
            Array.Sort(persons, new CompnoComparer(true));
            // A single untitled header and the closing EndPrintObject frame all rows of this list.
            handler.AddPrintObject(new HeaderPrintObject("", true, printMedia));
            string cat;
            foreach (Person person in persons)
            {
                cat = handler.GetCategoryName(person.CategoryId, person.SubCategoryId);
                handler.AddPrintObject(new PersonPrinter(person, cat, PersonPrinter.PrintTypes.EStartListByCategory, printMedia, 
                    0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, ""));
            }
            handler.AddPrintObject(new EndPrintObject(true, printMedia));
        }

        /// <summary>
        /// Groups competitors by subcategory start number and prints, for each start, the
        /// competitors sorted by start time, with placeholder rows for skipped minutes. Start
        /// numbers come either from the selected categories (catsToPrint null) or from race-control
        /// CategoryPrints, and the category ids gathered alongside decide which persons appear.
        /// Every path returns an empty string.
        /// </summary>
        public static string PrintStartlistByStartimes(bool requireNewPage, 
            Category[] selectedCategories,
            CategoryPrints[] catsToPrint, 
            TimeSpan competitionStartTime, 
            IPrintHandler handler)
        {

            // Race-control prints always include seconds; otherwise the handler's setting decides.
            bool printSeconds = false;
            if (catsToPrint == null)
            {
                printSeconds = handler.PrintSeconds();
            }
            else
            {
                printSeconds = true; // select always seconds if from race control
            }

            AddStartlistHeader(handler);

            // Non-generic SortedList keyed by int start number with the localized start label as
            // value, so starts print in ascending order and ContainsKey drops duplicates. Example:
            // subcategories with start numbers 3, 1, 3 give the keys 1 and 3.
            SortedList starts = new SortedList();
            string retVal = "";
            PrintMedias printMedia = handler.PrintMedia;
            List<int>  catIds = new List<int>();
            if (catsToPrint == null) // select used to start printing
            {
                // Without a selection the method returns before any section is added, although the
                // title header has already been written.
                if (selectedCategories == null)
                {
                    return "";
                }
                foreach (Category category in selectedCategories)
                {
                    catIds.Add(category.Id);
                    // Every subcategory of a selected category adds its start number, so a
                    // category spread over several starts appears under each of them.
                    foreach (KeyValuePair<int, SubCategory> subCat in category.SubCategories)
                    {
                        SubCategory subCategory = subCat.Value;
                        int startNumber = subCategory.StartNumber;
                        if (!starts.ContainsKey(startNumber))
                        {
                            string startKeyValue =
                                String.Format(handler.GetString("START.Text"), startNumber);
                            starts.Add(startNumber, startKeyValue);
                        }
                    }
                }
            }
            else // printing forced from race control
            {
                if (catsToPrint == null || catsToPrint.Length < 0)
                {
                    return "";
                }
                foreach (CategoryPrints categoryPrints in catsToPrint)
                {
                    // Each CategoryPrints adds its category id and the single start number from
                    // GetStartNumber.
                    catIds.Add(categoryPrints.CategoryId);
                    int startNumber = categoryPrints.GetStartNumber();
                    if (!starts.ContainsKey(startNumber))
                    {
                        string startKeyValue =
                            String.Format(handler.GetString("START.Text"), startNumber);
                        starts.Add(startNumber, startKeyValue);
                    }
                }
            }
           
            // The HTML link row targets anchors named by the bare start number, which is the
            // bookmark id given to each start's BoldHeaderPrintObject below.
            if (printMedia == PrintMedias.EHtml)
            {
                string nameSections = "";
                for (int i = 0; i < starts.Count; i++)
                {
                    int key = (int)starts.GetKey(i);
                    string keyStr = key.ToString();
                    // The label is rebuilt from the key string with the same START.Text format,
                    // not read from the list value.
                    string startNumberStr = String.Format(handler.GetString("START.Text"), keyStr);
                    nameSections += "<a href=\"#" + keyStr + "\">" + startNumberStr + "</a> ";
                }
                if (nameSections != "" && starts.Count > 1) // if only one start there is no need for header
                {                   
                    handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                    ColumnPrinter[] cols = new ColumnPrinter[1];
                    cols[0] = new ColumnPrinter(nameSections, 0, 100, 1, System.Drawing.StringAlignment.Center, printMedia);
                    handler.AddPrintObject(new MultiColumnPrintObject(cols));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }
            // One section per start number, in ascending key order.
            for (int j = 0; j < starts.Count; j++)
            {
                HeaderPrintObject hpo = null;
                int startKey = (int)starts.GetKey(j);
                // Courses spread over this start are printed as rows before the start's header and
                // are also handed to every PersonPrinter of the start.
                Dictionary<int, string> coursesOfStart = handler.GetSpreadCoursesOfStart(startKey);
                if (coursesOfStart != null && coursesOfStart.Count > 0)
                {
                    foreach (string courseName in coursesOfStart.Values)
                    {
                        handler.AddPrintObject(new DataPairPrintObject(courseName, "", 0, 90, 1, printMedia));
                    }
                }
                string startNameString = starts[startKey].ToString();
                handler.AddPrintObject(new EmptyPrintObject());
                // Only the first start never forces a page break; later starts follow
                // requireNewPage. Keeping hpo lets the rows below add to its same-page count.
                if (j == 0)
                {
                    hpo = new BoldHeaderPrintObject (startNameString, true, startKey.ToString(), printMedia, false);
                    handler.AddPrintObject (hpo);
                }
                else
                {
                    hpo = new BoldHeaderPrintObject(startNameString, true, startKey.ToString(), printMedia, requireNewPage);
                    handler.AddPrintObject(hpo);
                }


                handler.AddPrintObject(new EmptyPrintObject());

                // All subcategories that use this start number, whichever category they belong to.
                SubCategory[] subCategories = handler.Db.GetSubcategories(startKey, "",true);
                List<Person> persons = new List<Person>();

                if (subCategories != null)
                {
                    for (int i = 0; i < subCategories.Length; i++)
                    {
                        Person[] prsns = null;
                        // When the handler treats the subcategory as standing for its whole
                        // category, persons are fetched by category id; otherwise SQL selects them
                        // by subcategory id for the current competition day.
                        if (handler.IsSubcatCategory(subCategories[i]))
                        {
                            prsns = handler.Db.GetPersonsOfCurrentDay(subCategories[i].CategoryId, "");
                        }
                        else
                        {
                            string query = String.Format(
                                "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}", subCategories[i].Id,
                                Database.CurrentCompetitionDay.CompetitionDay);
                            prsns = handler.Db.GetPersonsBySql(query);
                        }
                        if (prsns != null)
                        {
                            foreach (Person p in prsns)
                            {
                                // A start number can be shared by categories that were not
                                // selected, so only persons whose category id was collected above
                                // are kept.
                                if (catIds.Contains(p.CategoryId))
                                {
                                    persons.Add(p);
                                }
                            }
                        }
                    }

                    // Sort competitors by starttime
                    persons.Sort(new PersonTimeComparer(competitionStartTime, false));

                    // Group state: prevTime is the last hour and minute that opened a group and
                    // starts at 00:00, prevTimeStep is one minute, displayedMinTime is the last
                    // minute shown as a row or placeholder. isFirstForRelay is true only for the
                    // first person; isFirst is cleared on the first change of minute, which for
                    // most lists already happens at the first person.
                    TimeSpan prevTime = new TimeSpan(0, 0, 0);
                    TimeSpan prevTimeStep = new TimeSpan(0, 1, 0);
                    TimeSpan displayedMinTime = new TimeSpan(0, 0, 0);
                    bool isFirst = true;
                    bool isFirstForRelay = true;
                    PersonPrinter prevPsp = null;
                    foreach (Person person in persons)
                    {
                        if (person.StartTime == null)
                        {
                            break; // there are no real starttimes at all, no point of splitting anything
                        }
                        // The first person's time seeds displayedMinTime, so gap filling counts
                        // from there.
                        if (isFirstForRelay)
                        {
                            displayedMinTime = (TimeSpan)person.StartTime;
                        }

                        // A new group starts when the hour or minute differs; seconds are ignored,
                        // so 10:05:00 and 10:05:30 share one group.
                        if (prevTime.Minutes != person.StartTime.Value.Minutes ||
                            prevTime.Hours != person.StartTime.Value.Hours)
                        {

                            isFirst = false;
                            prevPsp = null;
                            prevTime = (TimeSpan)person.StartTime;
                            // Gaps are filled only after the first person and only when seconds
                            // are not printed. Example: last minute 10:05 and next person at 10:08
                            // add placeholder rows for 10:06 and 10:07, each preceded by a spacer.
                            if(!isFirstForRelay && !printSeconds)
                            {
                            
                                // fill in empty startimes for skipped ones
                                int printCount = 0;
                                // The loop stops after the eleventh placeholder, so a long gap, or
                                // a start time that is not a whole number of minutes away, cannot
                                // loop without end.
                                while (displayedMinTime + prevTimeStep != person.StartTime)
                                {
                                    displayedMinTime += prevTimeStep;
                                    handler.AddPrintObject(new EmptyPrintObject(printMedia));
                                    handler.AddPrintObject(new DataPairPrintObject(Utilities.FormatStartTime(false, displayedMinTime), "-", 0, 15, 1, printMedia));
                                    printCount ++;
                                    if (printCount > 10) // more than 10 is probably an error
                                    {
                                        break;
                                    }
                                }
                                // Resynchronizes to the person's real time whether the gap was
                                // filled completely or cut off.
                                displayedMinTime = (TimeSpan)person.StartTime;

                            }
                            // A spacer separates minute groups, but none is added before the first
                            // person.
                            if (!isFirstForRelay)
                            {
                                handler.AddPrintObject(new EmptyPrintObject(printMedia));
                            }
                        }
                        string catName = handler.GetCategoryName(person.CategoryId, person.SubCategoryId);
                        // prevPsp is reset at every new minute, so the first person of a group
                        // gets a PersonPrinter kept in prevPsp; later persons of the same minute
                        // raise that printer's same-page count so the group stays together on one
                        // page.
                        if (prevPsp == null)
                        {
                            prevPsp = new PersonPrinter(person, 
                                catName,
                                PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0, handler.GetString("LOAN_LETTER.Text"),
                                handler.PrintLayouts, handler.LanguageCode, printSeconds, "", coursesOfStart);
                            handler.AddPrintObject(prevPsp);
                            // While isFirst holds, rows count toward the start header instead,
                            // keeping them with it.
                            if (isFirst)
                            {
                                hpo.IncreaseSamePageCount(); 
                            }
                        }
                        else
                        {

                            if (isFirst)
                            {
                                hpo.IncreaseSamePageCount(); 
                            }
                            else
                            {
                                prevPsp.IncreaseSamePageCount();
                            }
                            handler.AddPrintObject(new PersonPrinter(person, 
                                catName,
                                PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0, handler.GetString("LOAN_LETTER.Text"),
                                handler.PrintLayouts, handler.LanguageCode, printSeconds, "", coursesOfStart));
                        }
                        // From here on every person is past the first, enabling spacers and gap
                        // filling.
                        isFirstForRelay = false;
                    }
                }
                // Each start section is closed, even when no subcategories were found for its
                // number.
                handler.AddPrintObject(new EndPrintObject(true, printMedia));
            }
            return retVal;
        }

        /// <summary>
        /// Print starlist grouped by clubs.
        /// </summary>
        /// <param name="requireNewPage">whether a new page should be printed after the report header</param>
        /// <param name="loanCardHoldersOnly">whether only persons with loan card should be printed</param>
        /// <param name="sortType"> 0 = sorted by name,1 = sorted by category and starttime, 2 = sorted by starttime </param>
        public static void PrintByClubs(bool requireNewPage, bool loanCardHoldersOnly, int sortType, IPrintHandler handler, bool allDays, bool relay)
        {
            bool printSeconds = handler.PrintSeconds();

            // days stays 1 for single-day lists; with allDays it becomes the database day count
            // and is passed to the category comparer and each PersonPrinter.
            int days = 1;
            // Loan-card lists get their own title; otherwise the ordinary start-list title,
            // spanning all days when requested.
            if (loanCardHoldersOnly)
            {
                AddLoanCardHoldersHeader(handler);
            }
            else
            {
                handler.PrintHeader(handler.GetString("STARTLIST.Text"), allDays, null);
            }
            // This first fetch only serves to collect club names; persons is reassigned for each
            // club below.
            Person[] persons = null;
            if (allDays)
            {
                persons = handler.Db.GetAllPersons(false);
                days = handler.Db.GetDayCount();
            }
            else
            {
                persons = handler.Db.GetAllPersonsOfCurrentDay();
            }

            if (persons == null)
            {
                return;
            }

            // Distinct club names, sorted with the default string comparison so club sections
            // appear in that order.
            List<string> clubs = new List<string>();
            foreach (Person person in persons)
            {
                if (!clubs.Contains(person.Club))
                {
                    clubs.Add(person.Club);
                }
            }
            PrintMedias printMedia = handler.PrintMedia;
            clubs.Sort();
            
            Competition comp = handler.Db.GetCompetition();
            int headercounter = 0;
            // Chosen from sortType and applied only to the per-club query of the non-loan-card
            // path; a sortType outside 0 to 2 leaves it null and the SQL order stands.
            IComparer<Person> personSorter = null;

            if (sortType == 1) // Category
            {
                // For all days, categories are merged into combined categories and ordered with
                // CombinedCategoryComparer using the day count before building the person
                // comparer.
                if (allDays)
                {
                    Category[] categories = handler.Db.GetAllCategories();
                    List<CombinedCategory> comboCategories = CombinedCategory.Combine(categories);
                    // Any exception while sorting the combined categories is swallowed, and
                    // printing continues with the list as it stands.
                    try
                    {
                        comboCategories.Sort(new CombinedCategoryComparer(days));
                    }
                    catch
                    {
                    }
                    personSorter = new CategoryComparer(comboCategories, comp.StartTime);
                }
                else
                {
                    // Both lookups must be non-empty, otherwise the report ends after its title.
                    SubCategory[] allSubCategories = handler.Db.GetAllSubcategories();
                    Category[] allCategories = handler.Db.GetCategoriesOfCurrentDay();
                    if (allSubCategories == null || allSubCategories.Length < 1
                        || allCategories == null || allCategories.Length < 1)
                    {
                        return;
                    }
                    // Maps ids to OrderNumber for the category comparer; Dictionary.Add throws if
                    // an id occurs twice.
                    Dictionary<int, int> catOrderNumbers = new Dictionary<int, int>();
                    Dictionary<int, int> subcatOrderNumbers = new Dictionary<int, int>();
                    foreach (SubCategory subCategory in allSubCategories)
                    {
                        subcatOrderNumbers.Add(subCategory.Id, subCategory.OrderNumber);
                    }
                    foreach (Category category in allCategories)
                    {
                        catOrderNumbers.Add(category.Id, category.OrderNumber);
                    }
                    personSorter = new CategoryComparer(catOrderNumbers, subcatOrderNumbers, comp.StartTime);
                }
            }
            else if (sortType == 2) // starttime
            {
                personSorter = new PersonTimeComparer(comp.StartTime, allDays);
            }
            else if (sortType == 0) // name
            {
                personSorter = new PersonNameComparer();
            }


            // One section per club name.
            foreach (string club in clubs)
            {
                HeaderPrintObject hpo = null;
                string sql = "";
                // In loan-card mode the club's loan-card holders of the current day are fetched
                // before any header, so clubs without any produce no section at all. An empty club
                // name is matched as SQL NULL.
                if (loanCardHoldersOnly)
                {
                    if (club != "")
                    {
                        sql = String.Format(
                            "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB = '{0}' AND pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY p.NAME ASC", Utilities.FormatDatabaseString(club), Database.CurrentCompetitionDay.CompetitionDay);
                    }
                    else
                    {
                        sql = String.Format(
                            "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB IS NULL AND pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ORDER BY p.NAME ASC", Database.CurrentCompetitionDay.CompetitionDay);
                    }
                    persons = handler.Db.GetPersonsBySql(sql);
                    if (persons == null || persons.Length < 1)
                    {
                        continue;
                    }
                }

                // The first printed club never forces a page break, later ones follow
                // requireNewPage. The header's same-page count is raised once for the spacer and
                // once for each person row below.
                handler.AddPrintObject(new EmptyPrintObject());
                if (headercounter == 0)
                {
                    hpo = new BoldHeaderPrintObject(club, true, printMedia, false);
                    handler.AddPrintObject(hpo);
                }
                else
                {
                    hpo = new BoldHeaderPrintObject(club, true, printMedia, requireNewPage);
                    handler.AddPrintObject(hpo);
                }
                handler.AddPrintObject(new EmptyPrintObject());
                hpo.IncreaseSamePageCount();
                headercounter++;
                {
                    // For normal lists the club's persons are fetched again; with allDays the
                    // competition-day filter is dropped so entries from every day are returned.
                    if (!loanCardHoldersOnly)
                    {
                        if (club != "")
                        {
                            sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} ORDER BY p.NAME ASC", Utilities.FormatDatabaseString(club), Database.CurrentCompetitionDay.CompetitionDay);
                            if (allDays)
                            {
                                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID ORDER BY p.NAME ASC", Utilities.FormatDatabaseString(club));
                            }
                        }
                        else
                        {
                            sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB IS NULL AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}", Database.CurrentCompetitionDay.CompetitionDay);
                            if (allDays)
                            {
                                sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB IS NULL AND p.ID = pd.PERSON_ID";
                            }
                        }
                        persons = handler.Db.GetPersonsBySql(sql, allDays);
                        if (persons != null && personSorter != null)
                        {
                            // Copied into a List to sort with the IComparer<Person>, then turned
                            // back into an array.
                            List<Person> temp = new List<Person>(persons);
                            temp.Sort(personSorter);
                            persons = temp.ToArray();
                        }

                    }
                    if (persons != null)
                    {
                        foreach (Person person in persons)
                        {
                            string cat = handler.GetCategoryName(person.CategoryId, person.SubCategoryId);
                            PersonPrinter pp = new PersonPrinter(person, cat, PersonPrinter.PrintTypes.EStartListByClubs, printMedia, 
                                0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, "");
                            // All-day rows get the day count, and
                            // EntreesPrinter.CheckDifferentCategories is called for each person.
                            if (allDays)
                            {
                                pp.Days = days; 
                                EntreesPrinter.CheckDifferentCategories (person, handler);
                            }
                            pp.Relay = relay;
                            handler.AddPrintObject(pp);

                            hpo.IncreaseSamePageCount();
                        }
                    }

                }
                // Closes the club section; clubs skipped in loan-card mode emit nothing.
                handler.AddPrintObject(new EndPrintObject(true, printMedia));
            }
        }

        /// <summary>
        /// Writes the title, then hands each course of the current day to handler.PrintCourse with
        /// the competition start time as departure and a 1-based bookmark id.
        /// </summary>
        public static void PrintStartListByCourses(bool requireNewPage, IPrintHandler handler)
        {
            AddStartlistHeader(handler); 
            bool printSeconds = handler.PrintSeconds();
            Course[] courses = handler.Db.GetCoursesOfCurrentDay();
            // A null course array ends the report after the title.
            if (courses == null)
            {
                return;
            }

            PrintMedias printMedia = handler.PrintMedia;
            TimeSpan departure = handler.Db.GetCompetition().StartTime;
            int courseStringIndex = 1;
            // The link row appears only in HTML and only for two or more courses; course names are
            // HTML-encoded.
            if (printMedia == PrintMedias.EHtml && courses.Length > 1)
            {
                // Print html headers for bookmarks
                string nameSections = "";
                foreach (Course course in courses)
                {
                    nameSections += " <a href=\"#" + courseStringIndex.ToString() + "\">" + System.Net.WebUtility.HtmlEncode(course.Name) + "</a> ";
                    courseStringIndex++;
                }
                handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                {
                    ColumnPrinter[] cols = new ColumnPrinter[1];
                    cols[0] = new ColumnPrinter(nameSections, 0, 100, 1, System.Drawing.StringAlignment.Center, printMedia);
                    handler.AddPrintObject(new MultiColumnPrintObject(cols));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }
            // Reset so that each course gets the same number as its link above.
            courseStringIndex = 1;
            foreach (Course course in courses)
            {
                handler.PrintCourse(course, requireNewPage, departure, printSeconds, courseStringIndex.ToString());
                courseStringIndex++;
            }
        }

        /// <summary>
        /// Race-control variant: prints each CategoryPrints that has at least one competitor,
        /// passing its already loaded persons from GetAll instead of SQL and sorting them by start
        /// time. The result joins the strings that PrintCategory returns; a null or empty array
        /// returns an empty string before any header is written.
        /// </summary>
        public static string DoCategoryPrint(CategoryPrints[] cps, Competition competition, bool requireNewPage, IPrintHandler handler)
        {
            if (cps == null || cps.Length < 1)
            {
                return "";
            }

            string retVal = "";
            AddStartlistHeader(competition, handler);
            // counter advances only for printed categories, so bookmark ids stay consecutive when
            // empty ones are skipped; only the first printed category ignores requireNewPage.
            int counter = 1;
            foreach (CategoryPrints printedCat in cps)
            {
                if (printedCat.TotalCount >= 1)
                {
                    if (counter == 1)
                    {
                        retVal += handler.PrintCategory(printedCat.Name, "",
                            new PersonTimeComparer(competition.StartTime, false), 
                            counter.ToString(), 
                            false,
                            printedCat.GetAll(), 
                            competition.StartTime, 
                            printedCat.StartTimesHaveSeconds(), 
                            false, 
                            null,
                            false,
                            null,
                            1);
                    }
                    else
                    {
                        retVal += handler.PrintCategory(printedCat.Name, "",
                            new PersonTimeComparer(competition.StartTime, false),
                            counter.ToString(), requireNewPage, printedCat.GetAll(), competition.StartTime, 
                            printedCat.StartTimesHaveSeconds(), 
                            false, 
                            null,
                            false,
                            null,
                            1);
                    }
                    counter++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Prints one section per combined category, or per subcategory when a category has
        /// several, through handler.PrintCategory with SQL built here and ordered by orderBySql.
        /// Categories without competitors are skipped both in the link row and in the print loop,
        /// so bookmark numbers match.
        /// </summary>
        public static void DoCategoryPrint(string orderBySql, IComparer<Person> sorter, bool requireNewPage, bool printMultiCourses,
            Category[] allCategories, IPrintHandler handler, bool allDays, TimeSpan competitionStartTime)
        {
            // The title is written before the null check, so a null category list still yields a
            // titled, empty report.
            handler.PrintHeader(handler.GetString("STARTLIST.Text"), allDays, null);
            List<CombinedCategory> categories = CombinedCategory.Combine(allCategories);
            bool printSeconds = handler.PrintSeconds();
            int days = handler.Db.GetDayCount();
            if (categories == null)
            {
                return;
            }
            PrintMedias printMedia = handler.PrintMedia;
            int counter = 1;
            // counter numbers bookmarks from 1 in the same order and with the same skip rules as
            // the print loop, and is reset to 1 afterwards.
            if (printMedia == PrintMedias.EHtml && categories.Count > 1)
            {
                // Print html headers for bookmarks
                string nameSections = "";
                foreach (CombinedCategory category in categories)
                {
                    if (handler.CategoryHasCompetitors(category))
                    {
                        if (category.SubCategories.Count > 1)
                        {
                            foreach (KeyValuePair<int, SubCategory> subCat in category.SubCategories)
                            {
                                SubCategory subCategory = subCat.Value;
                                nameSections += " <a href=\"#" + counter.ToString() + "\">" + System.Net.WebUtility.HtmlEncode(category.Name + "-" + subCategory.Name) + "</a> ";
                                counter++;
                            }
                        }
                        else
                        {
                            nameSections += " <a href=\"#" + counter.ToString() + "\">" + System.Net.WebUtility.HtmlEncode(category.Name) + "</a> ";
                            counter++;
                        }
                    }
                }
                handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                {
                    ColumnPrinter[] cols = new ColumnPrinter[1];
                    cols[0] = new ColumnPrinter(nameSections, 0, 100, 1, System.Drawing.StringAlignment.Center, printMedia);
                    handler.AddPrintObject(new MultiColumnPrintObject(cols));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }
            counter = 1;
            foreach (CombinedCategory category in categories)
            {
                if (handler.CategoryHasCompetitors(category))
                {
                    if (category.SubCategories.Count > 1)
                    {
                        foreach (KeyValuePair<int, SubCategory> subCat in category.SubCategories)
                        {
                            SubCategory subCategory = subCat.Value;
                            Dictionary<int, string[]> courseInformation = null;
                            // Course table for the subcategory: key is course id, value holds the
                            // 1-based position, the name and the length. Example: length 5.3 gives
                            // "5.30 " followed by KILOMETER.Text; a length of 0 or less leaves the
                            // third entry empty.
                            Course[] courses = handler.Db.GetCoursesOfSubcategory(subCategory.Id);
                            if (courses != null && courses.Length > 0)
                            {
                                courseInformation = new Dictionary<int, string[]>();
                                for (int i = 1; i <= courses.Length; i++)
                                {
                                    Course course = courses[i - 1];
                                    string[] disp = new string[3];
                                    disp[0] = i.ToString();
                                    disp[1] = course.Name;
                                    disp[2] = "";
                                    if (course.Length > 0d)
                                    {
                                        disp[2] = String.Format("{0:0.00} " + handler.GetString("KILOMETER.Text"), course.Length);
                                    }
                                    courseInformation.Add(course.Id, disp);
                                }
                            }
                            // Subcategory sections are titled Category-Subcategory and always
                            // query the current day only, whatever allDays is.
                            string txt = category.Name + "-" + subCategory.Name;
                            string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}", subCategory.Id, Database.CurrentCompetitionDay.CompetitionDay, orderBySql);
                            // Only the first section ignores requireNewPage.
                            if (counter == 1)
                            {
                                handler.PrintCategory(txt, sql, sorter, counter.ToString(),
                                    false, competitionStartTime, printSeconds, printMultiCourses, courseInformation, 
                                    allDays, category.GetDays(), days);
                            }
                            else
                            {
                                handler.PrintCategory(txt, sql, sorter, counter.ToString(), requireNewPage,
                                    competitionStartTime, printSeconds, printMultiCourses, courseInformation,
                                    allDays, category.GetDays(), days);
                            }
                            counter++;
                        }
                    }
                    else
                    {
                        Dictionary<int, string[]> courseInformation = null;
                        // Course information is loaded from the first subcategory only for
                        // single-day prints; with allDays it stays null.
                        if (!allDays)
                        {
                            Course[] courses = handler.Db.GetCoursesOfSubcategory(category.SubCategories.Values[0].Id);
                            if (courses != null && courses.Length > 0)
                            {
                                courseInformation = new Dictionary<int, string[]>();
                                for (int i = 1; i <= courses.Length; i++)
                                {
                                    Course course = courses[i - 1];
                                    string[] disp = new string[3];
                                    disp[0] = i.ToString();
                                    disp[1] = course.Name;
                                    disp[2] = "";
                                    if (course.Length > 0d)
                                    {
                                        disp[2] = String.Format("{0:0.00} " + handler.GetString("KILOMETER.Text"), course.Length);
                                    }
                                    courseInformation.Add(course.Id, disp);
                                }
                            }
                        }
                        string catName = category.Name;
                        string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}", category.Id, Database.CurrentCompetitionDay.CompetitionDay, orderBySql);
                        // With allDays the day filter is dropped, the title gets the category's
                        // days appended, and printMultiCourses is switched off for this section
                        // and every later one, since the parameter is not restored.
                        if (allDays)
                        {
                            // We should use category.IdsForSql because one temp team category may contain several original categories
                            sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}", category.IdsForSql, orderBySql);
                            catName = catName + "  " + category.GetDays(days, false);
                            printMultiCourses = false;
                        }
                        if (counter == 1)
                        {
                            handler.PrintCategory(catName, 
                                sql, 
                                sorter, 
                                counter.ToString(), 
                                false, 
                                competitionStartTime, 
                                printSeconds, 
                                printMultiCourses, 
                                courseInformation,
                                allDays,
                                category.GetDays(),
                                days);
                        }
                        else
                        {
                            handler.PrintCategory(catName, sql, sorter, counter.ToString(), requireNewPage, 
                                competitionStartTime, printSeconds, printMultiCourses, courseInformation,
                                allDays,
                                category.GetDays(),
                                days);
                        }
                        counter++;
                    }
                }
            }
        }

        /// <summary>
        /// Relay path: builds rows per selected category with PrepareTeams, prints a title and a
        /// team-count line, then one section per category whose rows hold a team's competition
        /// number and name followed by optional member rows.
        /// </summary>
        private static void PrintTeamStartListByCategory(PrintParameters parameters, IPrintHandler handler)
        {
            PrintMedias printMedia = handler.PrintMedia;
            handler.PrintHeader(handler.GetString("STARTLIST.Text"), false, null);
            int teamCount;
            Dictionary<Category, List<TeamContent>> teams = PrepareTeams(
                parameters.SelectedCategories, 
                parameters.PrintRelayPersons, 
                parameters.PrintMultiCourses, 
                parameters.TeamSorter, 
                handler, 
                out teamCount);
            // teamCount sums teams over all selected categories as counted by PrepareTeams.
            string teamCountString = String.Format(handler.GetString("TEAM_COUNT.Text"), teamCount);
            handler.PrintHeader(teamCountString, false, null);
            int bookmarkIndex = 0;
            // Bookmarks here are numbered from 0, and the same index is given to each category
            // header in the loop below.
            if (printMedia == PrintMedias.EHtml && teams.Keys.Count > 1)
            {
                // Print html headers for bookmarks
                string nameSections = "";
                foreach (Category category in teams.Keys)
                {
                    nameSections += " <a href=\"#" + bookmarkIndex.ToString() + "\">" + System.Net.WebUtility.HtmlEncode(category.Name) + "</a> ";
                    bookmarkIndex++;
                }
                handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                {
                    ColumnPrinter[] cols = new ColumnPrinter[1];
                    cols[0] = new ColumnPrinter(nameSections, 0, 100, 1, System.Drawing.StringAlignment.Center, printMedia);
                    handler.AddPrintObject(new MultiColumnPrintObject(cols));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }
            bookmarkIndex = 0;
            foreach (Category category in teams.Keys)
            {
                List<TeamContent> teamsOfCategory = teams[category];
                HeaderPrintObject hpo = null;
                handler.AddPrintObject(new EmptyPrintObject());
                // For the enum value 0 the bold header also shows the first subcategory's
                // FirstStartTime; other media get a plain header, and HTML shows the start time in
                // a separate row below it.
                if (printMedia == 0)
                {
                    hpo = new BoldHeaderPrintObject(category.ToString() + "     " + handler.GetString("STARTTIME.Text") + ": " + category.SubCategories.Values[0].FirstStartTime.ToString(), true, bookmarkIndex.ToString(), printMedia, parameters.RequireNewPage);
                    handler.AddPrintObject(hpo);
                }
                else
                {
                    hpo = new HeaderPrintObject(category.ToString(), true, bookmarkIndex.ToString(), printMedia, parameters.RequireNewPage);
                    handler.AddPrintObject(hpo);
                }
                handler.AddPrintObject(new EmptyPrintObject());
                hpo.IncreaseSamePageCount();
                if (printMedia == PrintMedias.EHtml)
                {
                    handler.AddPrintObject(new DataPairPrintObject(handler.GetString("STARTTIME.Text") + ": " + category.SubCategories.Values[0].FirstStartTime.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
                }
                foreach (TeamContent team in teamsOfCategory)
                {
                    if (team.PrintItems.Count > 0)
                    {
                        // Each item becomes a row: the first string in a right-aligned column up
                        // to 10, the second in the rest. In HTML FormatItem pads and encodes both
                        // and adds a line break after the second; every row raises the header's
                        // same-page count.
                        foreach (List<string> printItem in team.PrintItems)
                        {
                            ColumnPrinter[] cols = new ColumnPrinter[2];
                            cols[0] = new ColumnPrinter(FormatItem(printItem[0], printMedia, "{0,-5}"), 0, 10, 1, System.Drawing.StringAlignment.Far, printMedia);
                            cols[1] = new ColumnPrinter(FormatItem(printItem[1], printMedia, "{0,-60}", true), 10, 100, 1, System.Drawing.StringAlignment.Near, printMedia);
                            handler.AddPrintObject(new MultiColumnPrintObject(cols, true));
                            hpo.IncreaseSamePageCount();
                        }
                    }
                }
                bookmarkIndex++;
                handler.AddPrintObject(new EndPrintObject(true, printMedia));
            }
        }

        /// <summary>
        /// Loads each category's teams, sorts them with sorter and turns every team into string
        /// rows: a first row of competition number and club name, with TeamNo appended when
        /// positive, then one row per member when legs or courses are requested. Categories without
        /// teams get no entry in the result.
        /// </summary>
        private static Dictionary<Category, List<TeamContent>> PrepareTeams(
            Category[] categories,
            bool printLegs,
            bool printCourses,
            TeamSorter sorter,
            IPrintHandler handler,
            out int teamCount)
        {
            teamCount = 0;
            Dictionary<Category, List<TeamContent>> retval = new Dictionary<Category, List<TeamContent>>();
            Dictionary<int, string> courseNames = new Dictionary<int, string>();
            // Course names are loaded once into a lookup, and only when courses are to be printed;
            // Dictionary.Add throws on a repeated course id.
            if (printCourses)
            {
                Course[] courses = handler.Db.GetAllCourses();
                if (courses != null)
                {
                    foreach (Course course in courses)
                    {
                        courseNames.Add(course.Id, course.Name);
                    }
                }
            }
            if (categories != null)
            {
                foreach (Category category in categories)
                {
                    List<Team> teams = handler.Db.GetTeams(category.Id, "");
                    // Added before the empty check, so the count covers every selected category.
                    teamCount += teams.Count;
                    if (teams.Count > 0)
                    {
                        teams.Sort(sorter);
                        List<TeamContent> content = new List<TeamContent>();
                        foreach (Team team in teams)
                        {
                            TeamContent teamContent = new TeamContent();
                            List<string> firstLine = new List<string>();
                            firstLine.Add(team.CompNo.ToString());
                            string name = team.ClubName;
                            if (team.TeamNo > 0)
                            {
                                name += " " + team.TeamNo.ToString();
                            }
                            firstLine.Add(name);
                            teamContent.PrintItems.Add(firstLine);
                            if (printLegs || printCourses)
                            {
                                List<Person> persons = handler.Db.GetPersonsOfTeam(team.Id);
                                foreach (Person person in persons)
                                {
                                    List<string> l2 = new List<string>();
                                    l2.Add("");
                                    string courseName = "";
                                    // Example: card 57 and course name B2 give ", 57" and "  B2";
                                    // a member with an empty name then prints as "Vacant, 57  B2".
                                    // With only courses requested the row holds just the course
                                    // name.
                                    string cardNo = ", " + person.CardNo.ToString();
                                    // A course name is shown only for a positive course id found
                                    // in the lookup.
                                    if (printCourses && person.CourseId > 0 && courseNames.ContainsKey(person.CourseId))
                                    {
                                        courseName = "  " + courseNames[person.CourseId];
                                    }
                                    if (printLegs && person.Name == "")
                                    {
                                        l2.Add("Vacant" + cardNo + courseName);
                                    }
                                    else if (printLegs)
                                    {
                                        l2.Add(person.Name + cardNo + courseName);
                                    }
                                    else if (printCourses)
                                    {
                                        l2.Add(courseName);
                                    }
                                    // Member rows have empty first and last entries, so the text
                                    // lands in the second column.
                                    l2.Add("");
                                    teamContent.PrintItems.Add(l2);
                                }
                            }
                            content.Add(teamContent);
                        }
                        retval.Add(category, content);
                    }
                }
            }
            return retval;
        }



        /// <summary>
        /// Header helpers: each resolves a localized title key and calls handler.PrintHeader for a
        /// single day, passing a null competition through unchanged.
        /// </summary>
        private static void AddStartlistHeader(IPrintHandler handler)
        {
            AddStartlistHeader(null, handler);
        }

        private static void AddStartlistHeader(Competition competition, IPrintHandler handler)
        {
            AddHeader(competition, "STARTLIST.Text", handler);
        }

        private static void AddLoanCardHoldersHeader(IPrintHandler handler)
        {
            AddHeader(null, "LOAN_CARDS.Text", handler);
        }

        private static void AddHeader(Competition competition, string name, IPrintHandler handler)
        {
            handler.PrintHeader(handler.GetString(name), false, competition);
        }

        private static string FormatItem(string item, PrintMedias printMedia, string format)
        {
            return FormatItem(item, printMedia, format, false);
        }

        /// <summary>
        /// Changes the text only for HTML: the item is HTML-encoded, padded with the composite
        /// format (for example {0,-5} left-aligns it in at least five characters) and optionally
        /// followed by Utilities.NewLine(); other media get the item unchanged.
        /// </summary>
        private static string FormatItem(string item, PrintMedias printMedia, string format, bool newLine)
        {
            string res = item;
            if (printMedia == PrintMedias.EHtml)
            {
                res = String.Format(format, System.Net.WebUtility.HtmlEncode(item));
                if (newLine)
                {
                    res += Utilities.NewLine();
                }
            }
            return res;
        }
    }
}
