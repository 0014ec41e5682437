/*
 * Builds start lists by adding print objects, one after another, to an IPrintHandler. The handler
 * supplies the output medium, localized strings, header and category printing, and database
 * access. Each public entry point adds a header and then, for each group (category, start, club,
 * course or relay category), an empty row, a group header, one row object per competitor or team
 * line, and an EndPrintObject that closes the group. In HTML output, most entry points first add
 * one centered row of anchor links, numbered the same way as the group header identifiers that
 * follow. Group headers have their same-page count raised as rows are added beneath them. In relay
 * mode, each person's Club is overwritten with their team's text before printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;
using System.Collections;
using System.Linq;
using System.Net;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls; all data flows through the
    /// handler and parameter objects passed in.
    /// </summary>
    class StartTimesPrinter
    {
        /// <summary>
        /// Entry point for a start list grouped by category: relay competitions go to the team
        /// list, everything else goes to the SQL-driven DoCategoryPrint overload with the selected
        /// categories and sort settings.
        /// </summary>
        public static void PrintStartListByCategory(PrintParameters parameters, IPrintHandler handler)
        {
            if (parameters.Relay)
            {
                PrintTeamStartListByCategory(parameters, handler);
                // Returns here so that a relay list is never followed by a personal category list.
                return;
            }

            if (parameters.PersonSorter == null)
            {
                DoCategoryPrint(
                    parameters.OrderBySql, 
                    null, 
                    parameters.RequireNewPage, 
                    parameters.PrintMultiCourses, 
                    parameters.SelectedCategories, 
                    handler, 
                    parameters.AllDays, 
                    parameters.CompetitionStartTime);
            }
            else
            {
                DoCategoryPrint(
                    parameters.OrderBySql, 
                    parameters.PersonSorter, 
                    parameters.RequireNewPage, 
                    parameters.PrintMultiCourses, 
                    parameters.SelectedCategories, 
                    handler, 
                    parameters.AllDays, 
                    parameters.CompetitionStartTime);
            }
        }

        /// <summary>
        /// Prints one flat table of every person of the current day, sorted in place by
        /// CompnoComparer, with each row labelled by the category name the handler resolves from
        /// its category and subcategory ids.
        /// </summary>
        public static void PrintAllCompetitors(IPrintHandler handler)
        {
            var printSeconds = handler.PrintSeconds();
            AddStartlistHeader(handler);
            var printMedia = handler.PrintMedia;
            var competitors = handler.Db.GetAllPersonsOfCurrentDay();
            Array.Sort(competitors, new CompnoComparer(true));
            // A single header and end object frame the whole table; there is no per-category
            // grouping here.
            handler.AddPrintObject(new HeaderPrintObject("", true, printMedia));
            foreach (var p in competitors)
            {
                var catName = handler.GetCategoryName(p.CategoryId, p.SubCategoryId);
                handler.AddPrintObject(new PersonPrinter(p, catName, PersonPrinter.PrintTypes.EStartListByCategory, printMedia, 0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, ""));
            }
            handler.AddPrintObject(new EndPrintObject(true, printMedia));
        }

        /// <summary>
        /// Prints competitors grouped by start number: it gathers the starts, optionally adds HTML
        /// jump links, and then for each start adds course lines, a bold header and rows in
        /// start-time order, with placeholder rows for unused minutes. Starts come from the
        /// selected categories when catsToPrint is null, and otherwise from the prepared
        /// CategoryPrints.
        /// </summary>
        public static string PrintStartlistByStartimes(PrintParameters parameters, CategoryPrints[] catsToPrint, IPrintHandler handler)
        {
            // In relay mode each start lists only first-leg runners, with their team text shown as
            // the club.
            var printRelayPersons = parameters.Relay;
            AddStartlistHeader(handler);
            // Keyed by the integer start number, so starts print in ascending order; the value is
            // the localized label built from START.Text. The ContainsKey checks below keep one
            // entry per start, which matters because SortedList.Add throws on a duplicate key.
            var times = new SortedList();
            string allLink = "";
            var printMedia = handler.PrintMedia;
            
            // Ids of the categories asked for; the non-relay collector uses it to drop people of
            // other categories that share a start.
            var categoryIds = new List<int>();

            if (catsToPrint == null)
            {
                // Collect all start times
                if (parameters.SelectedCategories == null)
                {
                    // With neither prepared prints nor selected categories there is nothing to
                    // list, and only the header has been added.
                    return "";
                }
                foreach (var c in parameters.SelectedCategories)
                {
                    categoryIds.Add(c.Id);
                    // Several subcategories may share a start number, so one start can hold people
                    // from many categories.
                    foreach (var s in c.SubCategories)
                    {
                        var start = s.Value.StartNumber;
                        if (!times.ContainsKey(start))
                        {
                            var name = String.Format(handler.GetString("START.Text"), start);
                            times.Add(start, name);
                        }
                    }
                }
            }
            else
            {
                if (catsToPrint == null || catsToPrint.Length < 0)
                {
                    return "";
                }

                foreach (var cp in catsToPrint)
                {
                    categoryIds.Add(cp.CategoryId);
                    // Each CategoryPrints contributes its own start number; repeats are skipped
                    // below.
                    var start = cp.GetStartNumber();
                    if (!times.ContainsKey(start))
                    {
                        var name = String.Format(handler.GetString("START.Text"), start);
                        times.Add(start, name);
                    }
                }
            }

            if (printMedia == PrintMedias.EHtml)
            {
                var lnks = "";
                // Builds one anchor per start, with href "#<start number>", matching the
                // identifier that start.ToString() gives each start header below.
                for (int i = 0; i < times.Count; i++)
                {
                    var s = (int)times.GetKey(i);
                    var sTmp = s.ToString();
                    var name = String.Format(handler.GetString("START.Text"), sTmp);
                    lnks = lnks + "<a href=\"#" + sTmp + "\">" + name + "</a> ";
                }

                // The link row is added only when there are at least two starts to jump between.
                if (lnks != "" && times.Count > 1)
                {
                    handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                    // A single column spanning 0 to 100 and centered holds the whole link string.
                    handler.AddPrintObject(new MultiColumnPrintObject(new ColumnPrinter[] { new ColumnPrinter(lnks, 0, 100, 1, StringAlignment.Center, printMedia) }));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }

            for (int i = 0; i < times.Count; i++)
            {
                HeaderPrintObject startHeader = null;
                var start = (int)times.GetKey(i);
                // Each value of the spread-course map becomes its own data row above the start
                // header, and the same map is handed to every person row of this start.
                var controlPoints = handler.GetSpreadCoursesOfStart(start);
                if (controlPoints != null && controlPoints.Count > 0)
                {
                    foreach (var s in controlPoints.Values)
                    {
                        handler.AddPrintObject(new DataPairPrintObject(s, "", 0, 90, 1, printMedia));
                    }
                }
                // Reads the label stored for this start number in the sorted list.
                var lnk = times[start].ToString();
                handler.AddPrintObject(new EmptyPrintObject());
                // The first start header never asks for a new page; later headers follow
                // RequireNewPage.
                if (i == 0)
                {
                    startHeader = new BoldHeaderPrintObject(lnk, true, start.ToString(), printMedia, false);
                    handler.AddPrintObject(startHeader);
                }
                else
                {
                    startHeader = new BoldHeaderPrintObject(lnk, true, start.ToString(), printMedia, parameters.RequireNewPage);
                    handler.AddPrintObject(startHeader);
                }
                handler.AddPrintObject(new EmptyPrintObject());

                var allCompetitors = new List<Person>();
                // Subcategories that use this start; the people of each are collected into
                // allCompetitors.
                var subCats = handler.Db.GetSubcategories(start, "", true);
                if (subCats != null)
                {
                    if (printRelayPersons)
                    {
                        CollectRelayPersonsUsingStart(handler, categoryIds, subCats, allCompetitors);
                    }
                    else
                    {
                        CollectPersonsUsingStart(handler, categoryIds, subCats, allCompetitors);
                    }

                    // Sorted by start time; the loop below stops at the first person without a
                    // start time, so anyone placed after such a person is not printed.
                    allCompetitors.Sort(new PersonTimeComparer(parameters.CompetitionStartTime, false));

                    // psTmp holds the hour and minute of the current group; it starts at 00:00, so
                    // the first person normally opens a new group.
                    TimeSpan psTmp = new TimeSpan(0, 0, 0);
                    // One-minute step used to count and label unused start minutes.
                    TimeSpan iid = new TimeSpan(0, 1, 0);
                    // Last minute already accounted for, either by a person or by a placeholder
                    // row.
                    TimeSpan first = new TimeSpan(0, 0, 0);
                    // Starts true and is only ever set false, at the first change of hour or
                    // minute; while true, rows raise the start header's count, and afterwards they
                    // raise the first printer of their own minute.
                    bool sameSt = true;
                    bool isFirst = true;
                    PersonPrinter pPrinter = null;
                    // Whole-minute lists get gap rows; if any start of this group has non-zero
                    // seconds, no gap rows are produced and seconds are shown.
                    bool printSeconds = allCompetitors.Any(p => p.StartTime != null && p.StartTime.Value.Seconds > 0);
                    foreach (var p in allCompetitors)
                    {
                        string catName = "";
                        if (p.StartTime == null)
                        {
                            // Stops at the first person without a start time, so no later person
                            // of this start is printed.
                            break;
                        }
                        if (isFirst)
                        {
                            first = p.StartTime.Value;
                        }

                        // Only hours and minutes are compared, so 10:05:00 and 10:05:30 land in
                        // the same minute group.
                        if ((psTmp.Minutes != p.StartTime.Value.Minutes) || (psTmp.Hours != p.StartTime.Value.Hours))
                        {
                            sameSt = false;
                            // Clearing the printer makes the next person the first row of the new
                            // minute.
                            pPrinter = null;
                            psTmp = p.StartTime.Value;

                            // Gap filling runs only between groups, never before the first person,
                            // and only when every start is a whole minute.
                            if (!isFirst && !printSeconds)
                            {
                                int extraRows = 0;
                                // Counts the unused minutes between first and this start. Example:
                                // first 10:00, start 10:03 gives ts 10:00 (count 1), ts 10:01
                                // (count 2), then ts 10:02 plus one minute equals 10:03 and the
                                // loop stops, so extraRows is 2.
                                for (TimeSpan ts = first; ts + iid != p.StartTime; ts = ts + iid)
                                {
                                    extraRows++;
                                }
                                // Up to ten unused minutes each get a placeholder row; a longer
                                // gap is collapsed into a single range row.
                                if (extraRows <= 10)
                                {
                                    for (int tmp = 0; tmp < extraRows; tmp++)
                                    {
                                        // first is advanced before the label is made, so in the
                                        // example the rows read 10:01 and 10:02, each followed by
                                        // ",-".
                                        first += iid;
                                        handler.AddPrintObject(new EmptyPrintObject(printMedia));
                                        PersonPrinter pp = new PersonPrinter(null, Utilities.FormatStartTime(false, first) + ",-", PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, "", controlPoints);

                                        handler.AddPrintObject(pp);
                                    }
                                    // Gap counting for the next group starts from this person's
                                    // start.
                                    first = p.StartTime.Value;
                                }
                                else
                                {
                                    handler.AddPrintObject(new EmptyPrintObject(printMedia));
                                    // Range label from first to first plus extraRows minutes; for
                                    // first 10:00 and a next start of 10:20, extraRows is 19 and
                                    // the range runs from 10:00 to 10:19.
                                    var tempLapsedTime = "<" + Utilities.FormatStartTime(false, first) + "," + Utilities.FormatStartTime(false, first.Add(TimeSpan.FromMinutes(extraRows))) + ">";
                                    PersonPrinter pp = new PersonPrinter(null, tempLapsedTime, PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, "", controlPoints);

                                    handler.AddPrintObject(pp);
                                    first = p.StartTime.Value;
                                }
                            }

                            if (!isFirst)
                            {
                                // Blank row separating minute groups; none is added before the
                                // first.
                                handler.AddPrintObject(new EmptyPrintObject(printMedia));
                            }
                        }
                        if (catsToPrint == null)
                        {
                            // With selected categories, the handler resolves the name; with
                            // prepared prints, the matching CategoryPrints entry supplies it.
                            catName = handler.GetCategoryName(p.CategoryId, p.SubCategoryId);
                        }
                        else
                        {
                            // Matches on category and subcategory when the person has a
                            // subcategory, otherwise on category alone; Single throws if no entry
                            // or more than one entry matches.
                            catName = p.SubCategoryId > 0 ? catsToPrint.Single(cp => cp.CategoryId == p.CategoryId && cp.SubCategoryId == p.SubCategoryId).Name : catsToPrint.Single(cp => cp.CategoryId == p.CategoryId).Name;
                        }
                        if (pPrinter == null)
                        {
                            // The first person of a minute becomes the group's printer, which
                            // later people of the same minute attach to.
                            pPrinter = new PersonPrinter(p, catName, PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0, handler.GetString("LOAN_LETTER.Text"),
                                handler.PrintLayouts, handler.LanguageCode, printSeconds, "", controlPoints);
                            handler.AddPrintObject(pPrinter);
                            if (sameSt)
                            {
                                startHeader.IncreaseSamePageCount();
                            }
                        }
                        else
                        {
                            if (sameSt)
                            {
                                startHeader.IncreaseSamePageCount();
                            }
                            else
                            {
                                // Once sameSt is false, each further row of the minute raises the
                                // count of that minute's first printer rather than the start
                                // header's.
                                pPrinter.IncreaseSamePageCount();
                            }
                            handler.AddPrintObject(new PersonPrinter(p, catName, PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, "", controlPoints));
                        }
                        isFirst = false;
                    }
                }
                // Every start is closed, including one whose subcategory lookup returned null.
                handler.AddPrintObject(new EndPrintObject(true, printMedia));
            }
            return allLink;
        }

        /// <summary>
        /// For each subcategory, loads the team relations of its category and adds the first-leg
        /// runner of each team. Each runner gets the subcategory's first start time and, when the
        /// team is found, the team's text as the club.
        /// </summary>
        private static void CollectRelayPersonsUsingStart(IPrintHandler handler,
            List<int> categoryIds, SubCategory[] subCats, List<Person> allCompetitors)
        {
            foreach (var sc in subCats)
            {
                Dictionary<int, List<int>> tmp1 = null;
                var personsTeam = new Dictionary<int, int>();
                Dictionary<int, int> tmp3 = null;
                List<Team> teams = null;
                // Of the outputs, personsTeam (person id to team id) and teams are the ones read
                // below.
                handler.Db.GetTeamPersonRelations(sc.CategoryId, out tmp1, out personsTeam, out tmp3, out teams);
                if (teams.Any())
                {
                    // Only legs numbered 1 are taken, so each team adds at most one person.
                    foreach (var leg in handler.Db.GetLegsOfTeams(teams).Where(l => l.LegNo == 1))
                    {
                        var person = handler.Db.GetPersonOfLeg(leg.Id);
                        if (person != null)
                        {
                            // The person object is changed in place: the common first start time
                            // of the subcategory replaces its own start time.
                            person.StartTime = sc.FirstStartTime;
                            if (personsTeam.ContainsKey(person.Id))
                            {
                                var team = teams.FirstOrDefault(t => t.Id == personsTeam[person.Id]);
                                if (team != null)
                                {
                                    // The team's ToString text replaces the club so the club
                                    // column shows the team.
                                    person.Club = team.ToString();
                                }
                            }
                            allCompetitors.Add(person);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the people of each subcategory of one start, keeping only those whose category
        /// is among the requested ids.
        /// </summary>
        private static void CollectPersonsUsingStart(IPrintHandler handler,
            List<int> categoryIds, SubCategory[] subCats, List<Person> allCompetitors)
        {
            for (int c = 0; c < subCats.Length; c++)
            {
                Person[] persons = null;
                // When the handler reports this as a subcat category, the whole category's
                // current-day people are fetched; otherwise a query selects by subcategory id for
                // the current competition day.
                if (handler.IsSubcatCategory(subCats[c]))
                {
                    persons = handler.Db.GetPersonsOfCurrentDay(subCats[c].CategoryId, "");
                }
                else
                {
                    var sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                          "WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}", subCats[c].Id, Database.CurrentCompetitionDay.CompetitionDay);
                    persons = handler.Db.GetPersonsBySql(sql);
                }
                if (persons != null)
                {
                    foreach (var p in persons)
                    {
                        // People of categories that were not selected are dropped even though they
                        // share the start.
                        if (categoryIds.Contains(p.CategoryId))
                        {
                            allCompetitors.Add(p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints one table per club, for all people or only those with loan cards, over the
        /// current day or all days. sortType picks the row order: 0 by name, 1 by category order, 2
        /// by start time; any other value keeps the order the data came in.
        /// </summary>
        public static void PrintByClubs(bool requireNewPage, bool loanCardHoldersOnly, int sortType, IPrintHandler handler, bool allDays, bool relay)
        {
            bool printSeconds = handler.PrintSeconds();
            // Stays 1 for single-day lists; otherwise it is the day count and is passed to each
            // row.
            int days = 1;
            TeamPersonRelationsContainer relayContainer = null;
            if (relay)
            {
                // In relay mode the container is used to list team clubs and to map people to
                // teams.
                relayContainer = TeamPersonRelationsContainer.CreateForAllCategories(handler.Db);
            }
            if (loanCardHoldersOnly)
            {
                AddLoanCardHoldersHeader(handler);
            }
            else
            {
                // The loan-card list uses its own header and always as a single day; the full list
                // passes allDays to the header.
                handler.PrintHeader(handler.GetString("STARTLIST.Text"), allDays, null);
            }

            Person[] competitors = null;
            if (allDays)
            {
                competitors = handler.Db.GetAllPersons(false);
                days = handler.Db.GetDayCount();
            }
            else
            {
                competitors = handler.Db.GetAllPersonsOfCurrentDay();
            }

            if (competitors == null)
            {
                // If no people are loaded, the list ends after its header.
                return;
            }

            var clubs = GetClubs(competitors, relay, relayContainer);
            var printMedia = handler.PrintMedia;

            // Clubs are sorted as strings; a null club, if present, sorts first.
            clubs.Sort();
            var competition = handler.Db.GetCompetition();
            int tableCount = 0;

            IComparer<Person> comparer = null;
            if (sortType == 1)
            {
                if (allDays)
                {
                    // For all days, categories are combined and ordered by
                    // CombinedCategoryComparer; an exception during the sort is ignored and the
                    // list is used as it stands.
                    var combCats = CombinedCategory.Combine(handler.Db.GetAllCategories());
                    try
                    {
                        combCats.Sort(new CombinedCategoryComparer(days));
                    }
                    catch
                    {
                    }
                    comparer = new CategoryComparer(combCats, competition.StartTime);
                }
                else
                {
                    var tmpScs = handler.Db.GetAllSubcategories();
                    var tmpCats = handler.Db.GetCategoriesOfCurrentDay();
                    // If there are no subcategories or no current-day categories, the print stops
                    // after the header.
                    if (tmpScs == null || tmpScs.Length < 1 ||
                        tmpCats == null || tmpCats.Length < 1)
                    {
                        return;
                    }

                    // Two maps from id to OrderNumber, for categories and for subcategories; Add
                    // throws if an id appears twice.
                    var compareCats = new Dictionary<int, int>();
                    var compareScs = new Dictionary<int, int>();
                    foreach (var sc in tmpScs)
                    {
                        compareScs.Add(sc.Id, sc.OrderNumber);
                    }
                    foreach (var cat in tmpCats)
                    {
                        compareCats.Add(cat.Id, cat.OrderNumber);
                    }
                    comparer = new CategoryComparer(compareCats, compareScs, competition.StartTime);
                }
            }
            else if (sortType == 2)
            {
                comparer = new PersonTimeComparer(competition.StartTime, allDays);
            }
            else if (sortType == 0)
            {
                comparer = new PersonNameComparer();
            }

            foreach (var clu in clubs)
            {
                var clubPersons = new Person[0];
                HeaderPrintObject clubHeader = null;
                if (loanCardHoldersOnly)
                {
                    // Loan-card lists skip clubs with no holders before any header is added; full
                    // lists give every club a header.
                    clubPersons = GetLoanCardHoldersForClub(clu, relay, handler, relayContainer, competitors);
                    if (clubPersons == null || clubPersons.Length < 1)
                    {
                        continue;
                    }
                }

                handler.AddPrintObject(new EmptyPrintObject());
                // The first club table never asks for a new page; later ones follow
                // requireNewPage.
                if (tableCount == 0)
                {
                    clubHeader = new BoldHeaderPrintObject(clu, true, printMedia, false);
                    handler.AddPrintObject(clubHeader);
                }
                else
                {
                    clubHeader = new BoldHeaderPrintObject(clu, true, printMedia, requireNewPage);
                    handler.AddPrintObject(clubHeader);
                }
                handler.AddPrintObject(new EmptyPrintObject());
                // The header's count is raised once here and once for every person row below.
                clubHeader.IncreaseSamePageCount();
                tableCount++;
                if (!loanCardHoldersOnly)
                {

                    // Only the full list is re-sorted by the chosen comparer; loan-card lists keep
                    // the order their query or filter produced.
                    clubPersons = GetPersonsOfClub(clu, allDays, relay, handler, relayContainer, competitors);
                    if (clubPersons != null && comparer != null)
                    {
                        var tmp = new List<Person>(clubPersons);
                        tmp.Sort(comparer);
                        clubPersons = tmp.ToArray();
                    }
                }

                if (clubPersons != null)
                {
                    foreach (var p in clubPersons)
                    {
                        var catName = handler.GetCategoryName(p.CategoryId, p.SubCategoryId);
                        var psr = new PersonPrinter(p, catName, PersonPrinter.PrintTypes.EStartListByClubs, printMedia, 0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, "");
                        if (allDays)
                        {
                            // All-day rows receive the day count, and each person is passed to
                            // EntreesPrinter.CheckDifferentCategories before printing.
                            psr.Days = days;
                            EntreesPrinter.CheckDifferentCategories(p, handler);
                        }

                        psr.Relay = relay;
                        handler.AddPrintObject(psr);
                        clubHeader.IncreaseSamePageCount();
                    }
                }
                handler.AddPrintObject(new EndPrintObject(true, printMedia));
            }
        }

        /// <summary>
        /// Returns the clubs to print: in relay mode, the club name of every team in the container;
        /// otherwise each distinct Club value in the order it is first seen, with null and empty
        /// counted as values of their own.
        /// </summary>
        private static List<string> GetClubs(Person[] competitors, bool relay,
            TeamPersonRelationsContainer container)
        {
            if (relay)
            {
                return container.Teams.Select(t => t.ClubName).ToList();
            }

            var ret = new List<string>();
            foreach (var p in competitors)
            {
                if (!ret.Contains(p.Club))
                {
                    ret.Add(p.Club);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the people of one club. In relay mode it filters the given people through the
        /// team container and returns null for a blank club or when nothing matches; otherwise it
        /// builds a query for the club.
        /// </summary>
        private static Person[] GetPersonsOfClub(string club, bool allDays, bool relay, IPrintHandler handler, 
            TeamPersonRelationsContainer relayContainer, IList<Person> allPersons)
        {
            if (relay)
            {
                if (string.IsNullOrWhiteSpace(club))
                {
                    return null;
                }

                var team = relayContainer.Teams.FirstOrDefault(t => t.ClubName == club);
                if (team != null)
                {
                    // Filters the preloaded people rather than querying again, and rewrites each
                    // match's Club to its team text; these are the same objects that are held by
                    // the caller's array.
                    var teamPersons = allPersons.Where(p => relayContainer.IsPersonInClub(p, club)).ToList();
                    if (teamPersons.Any())
                    {
                        foreach (var p in teamPersons)
                        {
                            var persTeam = relayContainer.GetPersonsTeam(p.Id);
                            if (persTeam != null)
                            {
                                p.Club = persTeam.ToString();
                            }
                        }

                        return teamPersons.ToArray();
                    }
                }
                return null;
            }

            string sql;
            // An empty club name selects people whose CLUB is NULL, not those stored with an empty
            // string.
            if (club != "")
            {
                // The club text is passed through Utilities.FormatDatabaseString and placed inside
                // quotes; the current-day query limits PERSON_DAY to the current competition day.
                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                    "WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} ORDER BY p.NAME ASC", 
                                    Utilities.FormatDatabaseString(club),
                                    Database.CurrentCompetitionDay.CompetitionDay);
                // For all days the day filter is dropped, so one person may return one row per
                // day.
                if(allDays)
                {
                    sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                        "WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID ORDER BY p.NAME ASC",
                                        Utilities.FormatDatabaseString(club));
                }
            }
            else
            {
                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                    "WHERE p.CLUB IS NULL AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}",
                                    Database.CurrentCompetitionDay.CompetitionDay);
                if (allDays)
                {
                    sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                        "WHERE p.CLUB IS NULL AND p.ID = pd.PERSON_ID";
                }
            }

            // allDays is passed through to GetPersonsBySql together with the query.
            return handler.Db.GetPersonsBySql(sql, allDays);
        }

        /// <summary>
        /// Same structure as GetPersonsOfClub, restricted to loan-card holders: relay mode filters
        /// on the person's LoanCard flag, and the queries require LOANCARD &gt; 0. The queries
        /// always cover only the current day.
        /// </summary>
        private static Person[] GetLoanCardHoldersForClub(string club, bool relay, IPrintHandler handler, 
            TeamPersonRelationsContainer relayContainer, IList<Person> allPersons)
        {
            if (relay)
            {
                if (string.IsNullOrWhiteSpace(club))
                {
                    return null;
                }

                var team = relayContainer.Teams.FirstOrDefault(t => t.ClubName == club);
                if (team != null)
                {
                    var teamPersons = allPersons.Where(p => p.LoanCard && relayContainer.IsPersonInClub(p, club)).ToList();
                    if (teamPersons.Any())
                    {
                        foreach (var p in teamPersons)
                        {
                            var persTeam = relayContainer.GetPersonsTeam(p.Id);
                            if (persTeam != null)
                            {
                                p.Club = persTeam.ToString();
                            }
                        }

                        return teamPersons.ToArray();
                    }
                }
                return null;
            }

            string sql = "";
            if (club != "")
            {
                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                    "WHERE p.CLUB = '{0}' AND pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY p.NAME ASC", 
                                    Utilities.FormatDatabaseString(club),
                                    Database.CurrentCompetitionDay.CompetitionDay);
            }
            else
            {
                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                    "WHERE p.CLUB IS NULL AND pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ORDER BY p.NAME ASC",
                                    Database.CurrentCompetitionDay.CompetitionDay);
            }
            return handler.Db.GetPersonsBySql(sql);
        }

        /// <summary>
        /// Lists competitors by course: an HTML link row when there are at least two courses, then
        /// one PrintCourse call per course with the competition start time.
        /// </summary>
        public static void PrintStartListByCourses(bool requireNewPage, IPrintHandler handler)
        {
            AddStartlistHeader(handler);
            var printSeconds = handler.PrintSeconds();
            Course[] courses = handler.Db.GetCoursesOfCurrentDay();
            if (courses == null)
            {
                return;
            }
            var printMedia = handler.PrintMedia;
            TimeSpan start = handler.Db.GetCompetition().StartTime;
            // Courses are numbered from 1 in array order, both for the links and for the
            // identifiers passed to PrintCourse, so link n jumps to course n.
            int num = 1;
            if (printMedia == PrintMedias.EHtml)
            {
                if (courses.Length > 1)
                {
                    string all = "";
                    foreach (var c in courses)
                    {
                        // Course names are HTML-encoded before going into the link text.
                        all = all + " <a href=\"#" + num + "\">" + WebUtility.HtmlEncode(c.Name) + "</a> ";
                        num++;
                    }
                    handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                    handler.AddPrintObject(new MultiColumnPrintObject(new ColumnPrinter[] { new ColumnPrinter(all, 0, 100, 1, StringAlignment.Center, printMedia) }));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }
            // Reset so that the course identifiers repeat the link numbering.
            num = 1;
            foreach (var c in courses)
            {
                handler.PrintCourse(c, requireNewPage, start, printSeconds, num.ToString());
                num++;
            }
        }
        #region Category
        /// <summary>
        /// Do printing. Return the collected category links.
        /// </summary>
        public static string DoCategoryPrint(CategoryPrints[] cps, Competition competition, bool requireNewPage, IPrintHandler handler)
        {
            // Null or empty input returns an empty string without adding even the header.
            if (cps == null || cps.Length < 1)
            {
                return "";
            }
            String allLink = "";
            AddStartlistHeader(competition, handler);
            // Table numbers count only categories that are printed, since those with no
            // competitors are skipped before the counter increases.
            int tableCount = 1;
            for (int i = 0; i < cps.Length; i++)
            {
                var cat = cps[i];
                if (cat.TotalCount < 1)
                {
                    continue;
                }
                // The first printed table never asks for a new page; later tables follow
                // requireNewPage. Each call sorts by start time and passes the category's own
                // check for seconds in start times.
                if (tableCount == 1)
                {
                    allLink += handler.PrintCategory(cat.Name, "", new PersonTimeComparer(competition.StartTime, false),
                        tableCount.ToString(), false, cat.GetAll(), competition.StartTime,
                        cat.StartTimesHaveSeconds(), false, null, false, null, 1, false);
                }
                else
                {
                    allLink += handler.PrintCategory(cat.Name, "", new PersonTimeComparer(competition.StartTime, false), 
                        tableCount.ToString(), requireNewPage, cat.GetAll(), competition.StartTime,
                        cat.StartTimesHaveSeconds(), false, null, false, null, 1, false);
                }
                tableCount++;
            }
            return allLink;
        }

        /// <summary>
        /// Print the Startlist of current Competition based on Categories. 
        /// Entries are sorted by orderBySql, every category starts a new page when requireNewPage is set.
        /// </summary>
        /// <param name="orderBySql">What field and how the entries are ordered, sqlsyntax.</param>
        /// <param name="requireNewPage"></param>
        /// <param name="printMultiCourses"></param>
        /// <param name="sorter"></param>
        /// <param name="handler"></param>
        /// <param name="allCategories"></param>
        /// <param name="allDays"></param>
        public static void DoCategoryPrint(string orderBySql, IComparer<Person> sorter, 
            bool requireNewPage, bool printMultiCourses, Category[] allCategories, IPrintHandler handler, 
            bool allDays, TimeSpan competitionStartTime)
        {
            // The header is added before the null check, so a null category set still yields a
            // header.
            handler.PrintHeader(handler.GetString("STARTLIST.Text"), allDays, null);
            // Categories are merged by CombinedCategory.Combine; the rest of the method works on
            // these combined entries.
            var categories = CombinedCategory.Combine(allCategories);
            var printSeconds = handler.PrintSeconds();
            var dayCount = handler.Db.GetDayCount();
            if (categories == null)
            {
                return;
            }
            var printMedia = handler.PrintMedia;
            // Print upper links
            int tableCount = 1;
            // The link numbering must match the table numbering below: both skip categories
            // without competitors and use one number per subcategory when a category has more than
            // one, else one per category. Example: A with subcategories 1 and 2, then B with one,
            // gives 1 "A-1", 2 "A-2", 3 "B".
            if (printMedia == PrintMedias.EHtml)
            {
                if (categories.Count > 1)
                {
                    string all = "";
                    foreach (var cat in categories)
                    {
                        if (!handler.CategoryHasCompetitors(cat))
                        {
                            continue;
                        }
                        if (cat.SubCategories.Count > 1)
                        {
                            foreach (var item1 in cat.SubCategories)
                            {
                                var subCat = item1.Value;
                                // Link text is the category and subcategory names joined by "-",
                                // HTML-encoded.
                                all = all + " <a href=\"#" + tableCount + "\">" + WebUtility.HtmlEncode(cat.Name + "-" + subCat.Name) + "</a> ";
                                tableCount++;
                            }
                        }
                        else
                        {
                            all = all + " <a href=\"#" + tableCount + "\">" + WebUtility.HtmlEncode(cat.Name) + "</a> ";
                            tableCount++;
                        }
                    }
                    handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                    handler.AddPrintObject(new MultiColumnPrintObject(new ColumnPrinter[] { new ColumnPrinter(all, 0, 100, 1, StringAlignment.Center, printMedia) }));
                    handler.AddPrintObject(new EndPrintObject(false, printMedia));
                }
            }
            // True when the subcategories of all categories together use more than one distinct
            // start number; passed to every PrintCategory call.
            bool multipleSubCats = categories.Select(cat => cat.SubCategories.Values)
                .SelectMany(sc => sc).Select(s => s.StartNumber).Distinct().Count() > 1;

            tableCount = 1;
            foreach (var cat in categories)
            {
                if (!handler.CategoryHasCompetitors(cat))
                {
                    continue;
                }

                // A category with several subcategories prints one table per subcategory, each
                // titled "category-subcategory".
                if (cat.SubCategories.Count > 1)
                {
                    foreach (var item1 in cat.SubCategories)
                    {
                        string title;
                        string sql;
                        var sub = item1.Value;
                        Dictionary<int, string[]> courses = null;
                        var crss = handler.Db.GetCoursesOfSubcategory(sub.Id);
                        if (crss != null && crss.Length > 0)
                        {
                            // Maps course id to four strings: position from 1, name, length with
                            // two decimals and the KILOMETER label (empty when the length is not
                            // positive), and control point count minus one (or "0" when there are
                            // none). Example: third course of 3.5 length with 12 control points
                            // gives "3", name, "3.50 …", "11".
                            courses = new Dictionary<int, string[]>();
                            for (int p = 1; p <= crss.Length; p++)
                            {
                                var d = crss[p - 1];
                                var dl = new string[4];
                                dl[0] = p.ToString();
                                dl[1] = d.Name;
                                dl[2] = "";
                                if (d.Length > 0)
                                {
                                    // The length is formatted with the current culture's decimal
                                    // separator.
                                    dl[2] = string.Format("{0:0.00} " + handler.GetString("KILOMETER.Text"), d.Length);
                                }
                                dl[3] = "0";
                                if (d.ControlPoints != null && d.ControlPoints.Count > 0)
                                {
                                    dl[3] = (d.ControlPoints.Count-1).ToString();
                                }
                                courses.Add(d.Id, dl);
                            }
                        }
                        title = cat.Name + "-" + sub.Name;
                        // Selects this subcategory's people for the current competition day;
                        // orderBySql is placed as is after ORDER BY.
                        sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                           "WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}", 
                                           sub.Id, 
                                           Database.CurrentCompetitionDay.CompetitionDay, 
                                           orderBySql);
                        // The first table overall never asks for a new page, whichever branch
                        // prints it.
                        if (tableCount == 1)
                        {
                            handler.PrintCategory(title, sql, sorter, tableCount.ToString(), false, competitionStartTime,
                                printSeconds, printMultiCourses, courses, allDays, cat.GetDays(), dayCount, multipleSubCats);
                        }
                        else
                        {
                            handler.PrintCategory(title, sql, sorter, tableCount.ToString(), requireNewPage, competitionStartTime,
                                printSeconds, printMultiCourses, courses, allDays, cat.GetDays(), dayCount, multipleSubCats);
                        }
                        tableCount++;
                    }
                }
                else
                {
                    string title;
                    string sql;
                    Dictionary<int, string[]> courses = null;
                    // Course details are built only for single-day lists, from the category's
                    // first subcategory.
                    if (!allDays)
                    {
                        var crss = handler.Db.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
                        if (crss != null && crss.Length > 0)
                        {
                            courses = new Dictionary<int, string[]>();
                            for (int p = 1; p <= crss.Length; p++)
                            {
                                var d = crss[p - 1];
                                var dl = new string[4];
                                dl[0] = p.ToString();
                                dl[1] = d.Name;
                                dl[2] = "";
                                if (d.Length > 0)
                                {
                                    dl[2] = string.Format("{0:0.00} " + handler.GetString("KILOMETER.Text"), d.Length);
                                }
                                dl[3] = "0";
                                if (d.ControlPoints != null && d.ControlPoints.Count > 0)
                                {
                                    dl[3] = (d.ControlPoints.Count - 1).ToString();
                                }
                                courses.Add(d.Id, dl);
                            }
                        }
                    }
                    title = cat.Name;
                    sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                        "WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}", 
                                        cat.Id, 
                                        Database.CurrentCompetitionDay.CompetitionDay, 
                                        orderBySql);
                    // For all days, the query covers every category id combined into this entry
                    // and drops the day filter, the title gets the days text, and the course list
                    // is turned off.
                    if (allDays)
                    {
                        sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " +
                                           "WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}",
                                           cat.IdsForSql,
                                           orderBySql);
                        title = title + "  " + cat.GetDays(dayCount, false);
                        // This changes the parameter itself, so multi-course printing also stays
                        // off for every later table in this call.
                        printMultiCourses = false;
                    }
                    if (tableCount == 1)
                    {
                        handler.PrintCategory(title, sql, sorter, tableCount.ToString(), false, competitionStartTime, printSeconds, printMultiCourses, courses, allDays, cat.GetDays(), dayCount, multipleSubCats);
                    }
                    else
                    {
                        handler.PrintCategory(title, sql, sorter, tableCount.ToString(), requireNewPage, competitionStartTime, printSeconds, printMultiCourses, courses, allDays, cat.GetDays(), dayCount, multipleSubCats);
                    }
                    tableCount++;
                }
            }
        }
        #endregion
        #region Printing teams
        /// <summary>
        /// Prints relay teams by category: a header, a line with the total team count, HTML links
        /// when there are at least two categories, and then for each category a header followed by
        /// each team's prepared rows.
        /// </summary>
        private static void PrintTeamStartListByCategory(PrintParameters parameters, IPrintHandler handler)
        {
            var printMedia = handler.PrintMedia;
            handler.PrintHeader(handler.GetString("STARTLIST.Text"), false, null);
            int teamCount;
            // Returns only categories that have teams, while teamCount counts the teams of every
            // selected category.
            var teams = PrepareTeams(parameters.SelectedCategories, parameters.PrintRelayPersons, parameters.PrintMultiCourses, parameters.TeamSorter, handler, out teamCount);
            string text = String.Format(handler.GetString("TEAM_COUNT.Text"), teamCount);
            handler.PrintHeader(text, false, null);
            // Links and headers are numbered from 0; both loops enumerate the same unchanged
            // dictionary, so link n and header n refer to the same category.
            int n = 0;
            //Links
            if (printMedia == PrintMedias.EHtml && teams.Keys.Count > 1)
            {
                string lnks = "";
                foreach (var c in teams.Keys)
                {
                    lnks = lnks + " <a href=\"#" + n + "\">" + WebUtility.HtmlEncode(c.Name) + "</a> ";
                    n++;
                }
                handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
                handler.AddPrintObject(new MultiColumnPrintObject(new ColumnPrinter[] { new ColumnPrinter(lnks, 0, 100, 1, StringAlignment.Center, printMedia) }));
                handler.AddPrintObject(new EndPrintObject(false, printMedia));
            }
            n = 0;
            foreach (var cat in teams.Keys)
            {
                var teamList = teams[cat];
                HeaderPrintObject hpo = null;
                handler.AddPrintObject(new EmptyPrintObject());
                // Text output puts the first start time of the first subcategory into the bold
                // header; other media use a plain header with the category text, and HTML adds the
                // start time as a separate row beneath it. Every category header, the first
                // included, follows RequireNewPage.
                if (printMedia == PrintMedias.EPrinter)
                {
                    hpo = new BoldHeaderPrintObject(cat + "     " + handler.GetString("STARTTIME.Text") + ": " + cat.SubCategories.Values[0].FirstStartTime, true, n.ToString(), printMedia, parameters.RequireNewPage);
                    handler.AddPrintObject(hpo);
                }
                else
                {
                    hpo = new HeaderPrintObject(cat + "", true, n.ToString(), printMedia, parameters.RequireNewPage);
                    handler.AddPrintObject(hpo);

                }
                handler.AddPrintObject(new EmptyPrintObject());
                hpo.IncreaseSamePageCount();
                if (printMedia == PrintMedias.EHtml)
                {
                    handler.AddPrintObject(new DataPairPrintObject(handler.GetString("STARTTIME.Text") + ": " + cat.SubCategories.Values[0].FirstStartTime + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
                }

                foreach (var team in teamList)
                {
                    if (team.PrintItems.Count > 0)
                    {
                        // Each item is one row of two columns: a right-aligned number column from
                        // 0 to 10 and a left-aligned text column from 10 to 100; each row raises
                        // the category header's count.
                        foreach (var item in team.PrintItems)
                        {
                            ColumnPrinter[] cp = new ColumnPrinter[2];
                            cp[0] = new ColumnPrinter(FormatItem(item[0], printMedia, "{0,-5}"), 0, 10, 1, StringAlignment.Far, printMedia);
                            cp[1] = new ColumnPrinter(FormatItem(item[1], printMedia, "{0,-60}", true), 10, 100, 1, StringAlignment.Near, printMedia);
                            handler.AddPrintObject(new MultiColumnPrintObject(cp, true));
                            hpo.IncreaseSamePageCount();
                        }
                    }
                    // A blank row follows each team.
                    handler.AddPrintObject(new EmptyPrintObject());
                }
                n++;
                handler.AddPrintObject(new EndPrintObject(true, printMedia));
            }
        }

        /// <summary>
        /// Turns each category's teams into print rows. A team's first row is its competition
        /// number and club, with the team number appended when it is positive (for example "Club
        /// 2"). When legs or courses are requested, one row per team member follows, with an empty
        /// first column.
        /// </summary>
        private static Dictionary<Category, List<TeamContent>> PrepareTeams(Category[] categories, bool printLegs, bool printCourses, TeamSorter sorter, IPrintHandler handler, out int teamCount)
        {
            teamCount = 0;
            var allCategories = new Dictionary<Category, List<TeamContent>>();
            // Course id to name, filled only when courses are printed; it is used to label each
            // member's course.
            var courses = new Dictionary<int, string>();
            if (printCourses)
            {
                var c = handler.Db.GetAllCourses();
                if (c != null)
                {
                    foreach (var course in c)
                    {
                        courses.Add(course.Id, course.Name);
                    }
                }
            }

            if (categories != null)
            {
                foreach (var cat in categories)
                {
                    var teams = handler.Db.GetTeams(cat.Id, "");
                    // Counted before the empty check, so categories without teams still add zero
                    // and are left out of the result.
                    teamCount += teams.Count;
                    if (teams.Count > 0)
                    {
                        // Teams are sorted with the supplied TeamSorter before rows are built.
                        teams.Sort(sorter);
                        var tcs = new List<TeamContent>();
                        foreach (var t in teams)
                        {
                            var tc = new TeamContent();
                            var content = new List<string>();
                            content.Add(t.CompNo.ToString());
                            string tmp = t.ClubName;
                            if (t.TeamNo > 0)
                            {
                                tmp += " " + t.TeamNo;
                            }
                            content.Add(tmp);
                            tc.PrintItems.Add(content);
                            // add legs
                            if (printLegs|printCourses)
                            {
                                // Member rows are built when either legs or courses are printed.
                                var relays = handler.Db.GetPersonsOfTeam(t.Id);

                                foreach (var r in relays)
                                {
                                    content = new List<string>();
                                    content.Add("");
                                    string crName = "";
                                    // The card number is appended to the member text in both leg
                                    // variants, after a comma.
                                    var cardNo = ", " + r.CardNo;
                                    if (printCourses && r.CourseId > 0 && courses.ContainsKey(r.CourseId))
                                    {
                                        // A course name is added only when courses are printed,
                                        // the member has a positive course id, and that id is in
                                        // the loaded map.
                                        crName = "  " + courses[r.CourseId];
                                    }
                                    // A member with an empty name is printed as "Vacant"; with
                                    // only courses requested, the row holds just the course name.
                                    if (printLegs && r.Name == "")
                                    {
                                        content.Add("Vacant" + cardNo + crName);
                                    }
                                    else if (printLegs)
                                    {
                                        content.Add(r.Name + cardNo + crName);
                                    }
                                    else if (printCourses)
                                    {
                                        content.Add(crName);
                                    }
                                    content.Add("");
                                    tc.PrintItems.Add(content);
                                }
                            }
                            tcs.Add(tc);
                        }
                        allCategories.Add(cat, tcs);
                    }
                }
            }
            return allCategories;
        }
        #endregion
        #region Utilities
        /// <summary>
        /// Start-list header without a competition object.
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

        /// <summary>
        /// Every header added through here uses the localized text for the given key and passes
        /// allDays as false.
        /// </summary>
        private static void AddHeader(Competition competition, string name, IPrintHandler handler)
        {
            handler.PrintHeader(handler.GetString(name), false, competition);
        }

        /// <summary>
        /// Two-argument form of FormatItem that adds no line break.
        /// </summary>
        private static string FormatItem(string item, PrintMedias printMedia, string format)
        {
            return FormatItem(item, printMedia, format, false);
        }

        /// <summary>
        /// Changes the text only in HTML: it HTML-encodes the item, pads it with the composite
        /// format alignment (for example "{0,-5}" left-justifies within five characters), and can
        /// append Utilities.NewLine. Other media get the item unchanged and the format is not used.
        /// </summary>
        private static string FormatItem(string item, PrintMedias printMedia, string format, bool newLine)
        {
            string ret = item;
            if (printMedia == PrintMedias.EHtml)
            {
                ret = string.Format(format, WebUtility.HtmlEncode(item));
                if (newLine)
                {
                    ret += Utilities.NewLine();
                }
            }
            return ret;
        }
        #endregion
    }
}
