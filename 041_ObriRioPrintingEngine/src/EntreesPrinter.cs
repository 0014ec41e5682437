/*
 * Builds entry lists as a stream of print objects handed to an IPrintHandler, which supplies the
 * output medium, header, layouts, localized strings and database access. The two public entry
 * points choose the relay or the individual variant from PrintParameters. Individual lists read
 * Person rows by SQL, sorted by club or by name. Relay lists first gather rows into TeamContent
 * buckets keyed by club or category name and then render each bucket. Each group is emitted as a
 * header, its rows and an EndPrintObject, and for HTML a row of anchor links numbered like the
 * group sections can come first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ObriRio.AreaMatch;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.DanishClubMatch;
using ObriRio.LanguageHandling;

namespace ObriRio.PrintingEngine
{
	/// <summary>
	/// Has no state of its own: all members are static and each call receives the handler that
	/// collects the output.
	/// </summary>
	internal class EntreesPrinter
	{
		/// <summary>
		/// Dispatches on parameters.Relay: relay lists use PrintRelayPersons to add team members
		/// under each team, individual lists use AllDays to span every competition day instead of
		/// the current one.
		/// </summary>
		public static void PrintCompetitorsByCategories(PrintParameters parameters, IPrintHandler handler )
		{
            if (parameters.Relay)
            {
                PrintTeamsByCategories(parameters.RequireNewPage,
                    parameters.SelectedCategories, parameters.PrintRelayPersons, handler);
            }
            else
            {
                PrintCompetitorsByCategories(parameters.RequireNewPage, parameters.AllDays,
                    parameters.SelectedCategories, handler);
            }
		}
		/// <summary>
		/// Same dispatch as the category variant, but the relay branch takes no category selection
		/// because PrepareTeams reads every team.
		/// </summary>
		public static void PrintCompetitorsByClubs(PrintParameters parameters, IPrintHandler handler)
		{
            if (parameters.Relay)
            {
                PrintTeamsByClubs(parameters.RequireNewPage, parameters.PrintRelayPersons, handler);
            }
            else
            {
                PrintCompetitorsByClubs(parameters.RequireNewPage, parameters.AllDays, handler);
            }
		}

		/// <summary>
		/// Emits one block per club: a bold club header, one PersonPrinter row per competitor with
		/// that competitor's fee, then a totals row and an EndPrintObject. Grouping relies on
		/// GetCompetitors sorting by lower-cased club, and the change test below also lower-cases,
		/// so "Alpha" and "alpha" share one block. Nothing is printed, not even the page header,
		/// when GetCompetitors returns null.
		/// </summary>
		private static void PrintCompetitorsByClubs(bool requireNewPage, bool allDays, IPrintHandler handler )
		{
            Person[] ps = GetCompetitors(handler, allDays);
            if (ps == null)
            {
                return;
            }

            PrintMedias m = handler.PrintMedia;
            bool printSeconds = handler.PrintSeconds();

            string entrantCount = string.Format(handler.GetString("ENTRANT_COUNT.Text"), ps.Length);
            handler.PrintHeader(entrantCount, allDays, null);

            // Keys 1 to 4 supply the two position numbers for the total label, the count, the
            // rental-card count and the fee total; a missing key makes the Dictionary indexer
            // throw when the totals row is built.
            Dictionary<int, int[]> layouts = handler.GetLayouts("ECompetitorsByClubsSummaryPrinter_");

            // Running values for the current club; they are reset at each club change so every
            // totals row covers one club only.
            string clubName = "";
            bool first = true;
            int count = 0;			
            double total = 0;
            int loanCards = 0;
            foreach (Person p in ps)
            {
                // The first person opens the first club block; clubName starts empty, so the
                // change test below must be guarded by !first.
                if (first)
                {
                    clubName = p.Club;
                    handler.AddPrintObject(new BoldHeaderPrintObject(p.Club, true, m));
                }
                // A club change closes the previous block before this person is counted. Example:
                // clubs A, A, B give, at the third person, a totals row for A with count 2, then a
                // header for B.
                if (clubName.ToLower() != p.Club.ToLower() && !first)
                {
                    clubName = p.Club;
                    string cardsStr = loanCards.ToString();
                    // A zero card count is shown as an empty cell rather than "0".
                    if (loanCards == 0)
                    {
                        cardsStr = "";
                    }
                    string totalStr = handler.GetString("TOTAL2.Text");
                    ColumnPrinter[] total2Columns;
                    // Without rental cards the card column is left out and the count column gets 4
                    // instead of 3 as its fourth argument.
                    if (loanCards == 0)
                    {
                        total2Columns = new ColumnPrinter[3];
                        total2Columns[0] = new ColumnPrinter(
                            totalStr, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, m);
                        total2Columns[1] = new ColumnPrinter(
                            count.ToString(), layouts[2][0], layouts[2][1], 4, StringAlignment.Near, m);
                        total2Columns[2] = new ColumnPrinter(
                            total.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, m);
                    }
                    else
                    {
                        total2Columns = new ColumnPrinter[4];
                        total2Columns[0] = new ColumnPrinter(
                            totalStr, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, m);
                        total2Columns[1] = new ColumnPrinter(
                            count.ToString(), layouts[2][0], layouts[2][1], 3, StringAlignment.Near, m);
                        total2Columns[2] = new ColumnPrinter(
                            cardsStr, layouts[3][0], layouts[3][1], 1, StringAlignment.Near, m);
                        total2Columns[3] = new ColumnPrinter(
                            total.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, m);
                    }
                    // The printer takes the prepared columns; any other medium gets a summary
                    // object built from the raw numbers and the handler's layouts.
                    if ((int)m == (int)PrintMedias.EPrinter)
                    {
                        handler.AddPrintObject(new MultiColumnPrintObject(total2Columns));
                    }
                    else
                    {
                        handler.AddPrintObject(new CompetitorsByClubsSummaryHtmlPrinter(totalStr,
                            count, loanCards, total, handler.PrintLayouts, handler.LanguageCode));
                    }
                    handler.AddPrintObject(new EndPrintObject(true, m));                    

                    // requireNewPage is passed only for clubs after the first, so the first club
                    // always starts under the page header.
                    handler.AddPrintObject(new BoldHeaderPrintObject(p.Club, true, m, requireNewPage));

                    loanCards = 0;
                    total = 0;
                    count = 0;
                }
                first = false;

                // Sets p.HasDifferentCategories before the person is handed to PersonPrinter.
                CheckDifferentCategories(p, handler);

                string catName = handler.GetCategoryName(p.CategoryId, 0);
                // The same fee goes onto the person's row and into the club total.
                double fee = handler.CalculateFee(p);
                total += fee;

                handler.AddPrintObject(new PersonPrinter(p, catName,
                    PersonPrinter.PrintTypes.ECompetitorsByClubs, m,
                    fee, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts,
                    handler.LanguageCode, printSeconds, ""));
                count ++;

                // A competitor adds one to the card count however many days they rent a card.
                if (p.HasLoancardInAnyDay())
                {
                    loanCards ++;
                }
            }

            // Closes the last club, which the loop never closes itself; count is zero only when ps
            // is empty, so an empty list gets no totals row.
            if (count > 0)
            {
                string cardsStr = loanCards.ToString();
                if (loanCards == 0)
                {
                    cardsStr = "";
                }
                string totalStr = handler.GetString("TOTAL2.Text");
                ColumnPrinter[] total2Columns;
                if (loanCards == 0)
                {
                    total2Columns = new ColumnPrinter[3];
                    total2Columns[0] = new ColumnPrinter(
                        totalStr, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, m);
                    total2Columns[1] = new ColumnPrinter(
                        count.ToString(), layouts[2][0], layouts[2][1], 4, StringAlignment.Near, m);
                    total2Columns[2] = new ColumnPrinter(
                        total.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, m);
                }
                else
                {
                    total2Columns = new ColumnPrinter[4];
                    total2Columns[0] = new ColumnPrinter(
                        totalStr, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, m);
                    total2Columns[1] = new ColumnPrinter(
                        count.ToString(), layouts[2][0], layouts[2][1], 3, StringAlignment.Near, m);
                    total2Columns[2] = new ColumnPrinter(
                        cardsStr, layouts[3][0], layouts[3][1], 1, StringAlignment.Near, m);
                    total2Columns[3] = new ColumnPrinter(
                        total.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, m);
                }
                if ((int)m == (int)PrintMedias.EPrinter)
                {
                    handler.AddPrintObject(new MultiColumnPrintObject(total2Columns));
                }
                else
                {
                    handler.AddPrintObject(new CompetitorsByClubsSummaryHtmlPrinter(totalStr,
                        count, loanCards, total, handler.PrintLayouts, handler.LanguageCode));
                }
                handler.AddPrintObject(new EndPrintObject(true, m));
            }
		}
        /// <summary>
        /// Renders the club buckets from PrepareTeams. Team rows hold four items (category, number,
        /// team name, fee); member rows and the closing fee-total row hold five, with item 0 empty.
        /// </summary>
        private static void PrintTeamsByClubs( bool requireNewPage, bool printLegs, IPrintHandler handler )
        {            
            PrintMedias m = handler.PrintMedia;
            int teamCount;
            Dictionary<string, TeamContent> clubTeams = PrepareTeams(printLegs, handler, out teamCount);

            string n = string.Format(handler.GetString("TEAM_COUNT.Text"), teamCount);
            handler.PrintHeader(n, false, null);

            foreach (string clubName in clubTeams.Keys)
            {
                int num = 1;
                TeamContent tc = clubTeams[clubName];
                HeaderPrintObject h = null;
                handler.AddPrintObject(new EmptyPrintObject());
                // The printer gets a bold header, other media a plain header; both receive
                // requireNewPage.
                if ((int)m == (int)PrintMedias.EPrinter)
                {
                    h = new BoldHeaderPrintObject(clubName, true,num.ToString(), m, requireNewPage);
                    handler.AddPrintObject(h);
                }
                else
                {
                    h = new HeaderPrintObject(clubName, true, num.ToString(), m, requireNewPage);
                    handler.AddPrintObject(h);
                }
                handler.AddPrintObject(new EmptyPrintObject());

                // Counts the header itself, and each row below adds one more through the same
                // call.
                h.IncreaseSamePageCount();

                foreach (List<string> items in tc.PrintItems)
                {
                    ColumnPrinter[] output = new ColumnPrinter[4];
                    output[0] = new ColumnPrinter(FormatItem(items[0], m, "{0,-10}"), 0, 20, 1, StringAlignment.Near, m);
                    // An empty item 0 marks a member row or the club's fee-total row: item 1 gets
                    // the wide column and item 4 the right-aligned one. Example: the total row
                    // ["","","","","120.00"] prints only "120.00" at the right; a member row puts
                    // "Name, card" in the wide column.
                    if (items[0] == "")
                    {
                        output[1] = new ColumnPrinter(FormatItem(items[1], m, "{0,-30}"), 20, 75, 1, StringAlignment.Near, m);
                        output[2] = new ColumnPrinter(FormatItem(items[2], m, "{0,5} "), 100, 100, 1, StringAlignment.Near, m);
                        output[3] = new ColumnPrinter(FormatItem(items[4], m, "{0,10}", true), 75, 90, 1, StringAlignment.Far, m);
                    }
                    else
                    {
                        // A team row: item 1 is the competition number, item 2 the club and team
                        // number, item 3 the category fee.
                        output[1] = new ColumnPrinter(FormatItem(items[1], m, "{0,-5} "), 20, 25, 1, StringAlignment.Near, m);
                        output[2] = new ColumnPrinter(FormatItem(items[2], m, "{0,-30}"), 25, 75, 1, StringAlignment.Near, m);
                        output[3] = new ColumnPrinter(FormatItem(items[3], m, "{0,10}", true), 75, 90, 1, StringAlignment.Far, m);
                    }
                    handler.AddPrintObject(new MultiColumnPrintObject(output, true));
                    h.IncreaseSamePageCount();
                }
                num ++;
                handler.AddPrintObject(new EndPrintObject(true, m));
            }
        }
		/// <summary>
		/// Prints the entrant-count header, then one section per combined category that has
		/// competitors, or one per subcategory when that category's current-day persons use
		/// subcategories. The header is printed even when allCategories is null, in which case no
		/// sections follow.
		/// </summary>
		private static void PrintCompetitorsByCategories(bool requireNewPage, bool allDays,
            Category[] allCategories, IPrintHandler handler )
		{
            Person[] ps = GetCompetitors(handler, allDays);
            if (ps == null)
            {
                return;
            }

            string entrantCount = string.Format(handler.GetString("ENTRANT_COUNT.Text"), ps.Length);
            handler.PrintHeader(entrantCount, allDays, null);
            
            if(allCategories == null)
            {
                return;
            }

            // Used only to label the days of a category in all-days mode.
            int dayCount = handler.Db.GetDayCount();
            List<CombinedCategory> allCategories2 = CombinedCategory.Combine(allCategories);
            PrintMedias m = handler.PrintMedia;
            bool printSeconds = handler.PrintSeconds();

            int dif = (int)handler.Db.GetCompetition().StartTime.TotalSeconds;
            int linkNo = 1;
            // The link row is built only for HTML with more than one combined category. A category
            // with more than one subcategory gets one anchor per subcategory ("Cat-Sub"),
            // otherwise one anchor for the category, and each anchor takes the next number.
            if(m == PrintMedias.EHtml && allCategories2.Count > 1)
            {
                string links = "";

                foreach(CombinedCategory category in allCategories2)
                {
                    if (handler.CategoryHasCompetitors(category))
                    {
                        if (category.SubCategories.Count > 1)
                        {
                            foreach (KeyValuePair<int, SubCategory> kv1 in category.SubCategories)
                            {
                                SubCategory subCategory = kv1.Value;
                                links += " <a href=\"#" + linkNo.ToString() + "\">" + category.Name + "-" + subCategory.Name + "</a> ";
                                linkNo++;
                            }
                        }
                        else
                        {
                            links += " <a href=\"#" + linkNo.ToString() + "\">" + category.Name + "</a> ";
                            linkNo++;
                        }
                    }
                }

                
                // The links are wrapped in an empty header and an end object so they form a
                // section of their own.
                handler.AddPrintObject(new HeaderPrintObject("", false, m));
                ColumnPrinter[] tit = new ColumnPrinter[1];
                tit[0] = new ColumnPrinter(links, 0, 100, 1, StringAlignment.Center, m);
                handler.AddPrintObject(new MultiColumnPrintObject(tit));
                handler.AddPrintObject(new EndPrintObject(false, m));
            }

            // Sections are numbered again from 1, the same starting number as the anchors above.
            linkNo = 1;
            foreach(CombinedCategory category in allCategories2)
            {
                if (handler.CategoryHasCompetitors(category))
                {
                    bool addSubCategories = false;
                    // Subcategory sections are used only when the category has subcategories and
                    // at least one of its current-day persons has SubCategoryId above 0; otherwise
                    // the whole category is one section.
                    if(category.SubCategories.Any())
                    {
                        Person[] subPs = handler.Db.GetPersonsOfCurrentDay(category.Id, string.Empty);
                        if (subPs != null)
                        {
                            addSubCategories = subPs.Any(p => p.SubCategoryId > 0);
                        }
                    }

                    if (addSubCategories)
                    {
                        foreach (KeyValuePair<int, SubCategory> kv1 in category.SubCategories)
                        {
                            SubCategory subCategory = kv1.Value;

                            string catName = category.Name + "-" + subCategory.Name;
                            // Reads the current day's persons of one subcategory, sorted by
                            // lower-cased name.
                            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                                        "FROM PERSON p, PERSON_DAY pd  " +
                                                        "WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
                                                        subCategory.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");

                            // The first section never forces a new page, so the list begins
                            // directly under the page header.
                            if(linkNo == 1)
                            {
                                PrintEntrantsCategory(catName, sql, linkNo.ToString(), false, printSeconds, handler, m, allDays, category);
                            }
                            else
                            {
                                PrintEntrantsCategory(catName, sql, linkNo.ToString(), requireNewPage, printSeconds, handler, m, allDays, category);
                            }
                            
                            linkNo ++;
                        }
                    }
                    else
                    {
                        string catName = category.Name;
                        {
                            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                                       "FROM PERSON p, PERSON_DAY pd  " +
                                                       "WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
                                                       category.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");


                            // In all-days mode the day filter is dropped, every category id in the
                            // combined category is matched through IdsForSql, and the day list is
                            // added to the section title.
                            if (allDays)
                            {
                                sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                                    "FROM PERSON p, PERSON_DAY pd  " +
                                                    "WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}",
                                                    category.IdsForSql, "LOWER(p.NAME) ASC");
                                catName = catName + "  " + category.GetDays(dayCount, false);
                                
                            }

                            if (linkNo == 1)
                            {
                                PrintEntrantsCategory(catName, sql, linkNo.ToString(), false, printSeconds, handler, m, allDays, category);
                            }
                            else
                            {
                                PrintEntrantsCategory(catName, sql, linkNo.ToString(), requireNewPage, printSeconds, handler, m, allDays, category);
                            }
                        }

                        // This branch advances the section number once per category; the
                        // subcategory branch advances it once per subcategory.
                        linkNo ++;
                    }
                }
            }            
		}
        /// <summary>
        /// Renders the category buckets from PrepareTeams, one section per selected category,
        /// including those without teams. Anchors and sections both count from 0, one per
        /// dictionary key. The printer puts the team count in the header line, while HTML adds it
        /// as a separate line under the header.
        /// </summary>
        private static void PrintTeamsByCategories( bool requireNewPage, Category[] allCategories, bool printLegs, IPrintHandler handler)
		{            
            PrintMedias m = handler.PrintMedia;

            int teamCount;
            Dictionary<string, TeamContent> categoryTeams = PrepareTeams(allCategories, printLegs, handler, out teamCount);

            string n = string.Format(handler.GetString("TEAM_COUNT.Text"), teamCount);
            handler.PrintHeader(n, false, null);

            int linkNo = 0;
            if (m == PrintMedias.EHtml && categoryTeams.Keys.Count > 1)
            {
                string links = "";
                foreach (string categoryName in categoryTeams.Keys)
                {
                    links += " <a href=\"#" + linkNo.ToString() + "\">" + categoryName + "</a> ";                    
                    linkNo ++;
                }
                handler.AddPrintObject(new HeaderPrintObject("", false, m));
                ColumnPrinter[] tit = new ColumnPrinter[1];
                tit[0] = new ColumnPrinter(links, 0, 100, 1, StringAlignment.Center, m);
                handler.AddPrintObject(new MultiColumnPrintObject(tit));
                handler.AddPrintObject(new EndPrintObject(false, m));
            }

            linkNo = 0;
            foreach (string categoryName in categoryTeams.Keys)
            {
                TeamContent tc = categoryTeams[categoryName];
                // An empty bucket stands for a category without teams; it still gets a header and
                // an end object, so the anchor has a target.
                if (tc.PrintItems.Count > 0)
                {
                    HeaderPrintObject h = null;
                    handler.AddPrintObject(new EmptyPrintObject());
                    if ((int)m == (int)PrintMedias.EPrinter)
                    {
                        h = new BoldHeaderPrintObject(categoryName + "     " + handler.GetString("TEAM_COUNT2.Text") + " " + tc.TeamCount.ToString(), true, linkNo.ToString(), m, requireNewPage);
                        handler.AddPrintObject(h);
                    }
                    else
                    {
                        h = new HeaderPrintObject(categoryName, true, linkNo.ToString(), m, requireNewPage);
                        handler.AddPrintObject(h);
                    }
                    handler.AddPrintObject(new EmptyPrintObject());

                    h.IncreaseSamePageCount();
                    if (m == PrintMedias.EHtml)
                    {
                        handler.AddPrintObject(new DataPairPrintObject(handler.GetString("TEAM_COUNT2.Text") + " "
                            + tc.TeamCount.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, m));
                    }
                    foreach (List<string> items in tc.PrintItems)
                    {
                        ColumnPrinter[] output = new ColumnPrinter[2];
                        // Item 0 is the competition number and item 1 the team name; member rows
                        // from PrepareTeams leave item 0 empty and put the person in item 1.
                        output[0] = new ColumnPrinter(FormatItem(items[0], m, "{0,-5}"), 0, 10, 1, StringAlignment.Far, m);
                        output[1] = new ColumnPrinter(FormatItem(items[1], m, "{0,-35}", true), 10, 60, 1, StringAlignment.Near, m);
                        handler.AddPrintObject(new MultiColumnPrintObject(output, true));
                        h.IncreaseSamePageCount();
                    }
                }
                else
                {
                    handler.AddPrintObject(new EmptyPrintObject());
                    handler.AddPrintObject(new HeaderPrintObject(categoryName, true, linkNo.ToString(), m, requireNewPage));
                    handler.AddPrintObject(new EmptyPrintObject());
                }
                linkNo ++;
                handler.AddPrintObject(new EndPrintObject(true, m));
            }
        }
		
        #region Private methods

        /// <summary>
        /// Groups every team of the competition by club. Teams are sorted with the category sorter,
        /// and a new bucket starts whenever the club name differs from the previous team's.
        /// Dictionary.Add throws on a repeated key, so the sort must leave each club's teams next
        /// to each other. Each bucket ends with a five-item row whose last item is the club's fee
        /// total.
        /// </summary>
        private static Dictionary<string, TeamContent> PrepareTeams(
            bool printLegs, IPrintHandler handler, out int teamCount)
        {
            teamCount = 0;
            Dictionary<string, TeamContent> dictionary = new Dictionary<string, TeamContent>();
            Dictionary<int, Category> allCategories = new Dictionary<int, Category>();
            Category[] allCategory = handler.Db.GetAllCategories();
            if (allCategory != null)
            {
                foreach (Category category in allCategory)
                {
                    allCategories.Add(category.Id, category);
                }
            }
            
            List<Team> teams = handler.Db.GetTeams(0, "");
            // The count covers all teams, whatever the club.
            teamCount = teams.Count;
            if (teams.Count > 0)
            {
                teams.Sort(TeamSorter.CreateCategorySorter(allCategories));

                string clubName = "";
                TeamContent tc = null;
                foreach (Team team in teams)
                {
                    // Every team's category id must be in the map, or the indexer throws.
                    Category category = allCategories[team.CategoryId];
                    if (clubName == "")
                    {
                        clubName = team.ClubName;
                        tc = new TeamContent();
                    }
                    else if (team.ClubName != clubName)
                    {
                        // Closes the previous club's bucket with its fee-total row before starting
                        // the next.
                        List<string> items1 = CreateEmptyList(5);
                        items1[4] = Utilities.FormatCurrency(tc.Fees);
                        tc.PrintItems.Add(items1);

                        dictionary.Add(clubName, tc);

                        tc = new TeamContent();
                        clubName = team.ClubName;
                    }
                    // Team row: category name, competition number, club name with the team number
                    // when above 0 (team 2 of "Alpha" becomes "Alpha 2"), and the formatted
                    // category fee.
                    List<string> items = new List<string>();
                    items.Add(category.Name);
                    items.Add(team.CompNo.ToString());
                    string s = team.ClubName;
                    if (team.TeamNo > 0)
                    {
                        s += " " + team.TeamNo;
                    }
                    items.Add(s);
                    items.Add(Utilities.FormatCurrency(category.FeeAmount));

                    // Each team adds its category's fee once to the club's total.
                    tc.Fees += category.FeeAmount;
                    tc.PrintItems.Add(items);

                    if (printLegs)
                    {
                        List<Person> persons = handler.Db.GetPersonsOfTeam(team.Id);
                        foreach (Person person in persons)
                        {
                            items = CreateEmptyList(5);
                            // A team member with an empty name is listed as "Vacant", any other as
                            // "name, card number".
                            if (person.Name == "")
                            {
                                items[1] = "Vacant";
                            }
                            else
                            {
                                items[1] = person.Name + ", " + person.CardNo;
                            }
                            tc.PrintItems.Add(items);
                        }
                    }
                }
                // Closes the last club's bucket; this runs only when there are teams, so no teams
                // give an empty dictionary.
                List<string> items3 = CreateEmptyList(5);
                items3[4] = Utilities.FormatCurrency(tc.Fees);
                tc.PrintItems.Add(items3);

                dictionary.Add(clubName, tc);
            }
            return dictionary;
        }
        /// <summary>
        /// Builds one bucket per given category, in array order and keyed by category name, so two
        /// categories with the same name make Dictionary.Add throw. A category without teams gets
        /// an empty bucket, which the printer shows as a bare header. TeamCount is set only here.
        /// </summary>
        private static Dictionary<string, TeamContent> PrepareTeams(
            Category[] allCategories,
            bool printLegs, IPrintHandler handler, out int teamCount)
        {
            teamCount = 0;
            Dictionary<string, TeamContent> dictionary = new Dictionary<string, TeamContent>();
            if (allCategories != null)
            {
                foreach (Category c in allCategories)
                {
                    List<Team> teams = handler.Db.GetTeams(c.Id, "");
                    teamCount += teams.Count;
                    if(teams.Count < 1)
                    {
                        dictionary.Add(c.Name, new TeamContent());
                    }
                    else
                    {
                        TeamContent tc = new TeamContent();
                        tc.TeamCount = teams.Count;
                        foreach (Team team in teams)
                        {
                            List<string> items = new List<string>();
                            items.Add(team.CompNo.ToString());
                            string s = team.ClubName;
                            if (team.TeamNo > 0)
                            {
                                s += " " + team.TeamNo;
                            }
                            items.Add(s);
                            tc.PrintItems.Add(items);
                            if (printLegs)
                            {
                                List<Person> persons = handler.Db.GetPersonsOfTeam(team.Id);
                                foreach (Person person in persons)
                                {
                                    // Member rows need only slots 0 and 1; slot 0 stays empty so
                                    // they line up under the team rows.
                                    items = CreateEmptyList(3);
                                    if (person.Name == "")
                                    {
                                        items[1] = "Vacant";
                                    }
                                    else
                                    {
                                        items[1] = person.Name + ", " + person.CardNo;
                                    }
                                    tc.PrintItems.Add(items);
                                }
                            }
                        }
                        dictionary.Add(c.Name, tc);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Reads the current day's competitors, or every day's when allDays is set, sorted by
        /// lower-cased club and then name, which is the order PrintCompetitorsByClubs groups on.
        /// </summary>
        private static Person[] GetCompetitors(IPrintHandler handler, bool allDays)
        {
            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                      "FROM PERSON p, PERSON_DAY pd  " +
                                      "WHERE p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ORDER BY LOWER(p.CLUB), p.NAME", Database.CurrentCompetitionDay.CompetitionDay);

            if (allDays)
            {
                sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                      "FROM PERSON p, PERSON_DAY pd  " +
                                      "WHERE p.ID = pd.PERSON_ID ORDER BY LOWER(p.CLUB), p.NAME";
            }

            return handler.Db.GetPersonsBySql(sql, allDays);
        }

        /// <summary>
        /// Sets p.HasDifferentCategories when the categories of the person's days have different
        /// names, stopping at the first mismatch; it never clears the flag. Names are compared
        /// rather than ids, so two ids with the same name do not count. Example: days mapped to
        /// categories named "H21" and "H35" set the flag; "H21" on both days does not.
        /// </summary>
        public static void CheckDifferentCategories(Person p, IPrintHandler handler)
        {
            if (p.CategoriesOfDays != null)
            {
                string catName = "";
                foreach (int catId in p.CategoriesOfDays.Values)
                {
                    if (catName == "")
                    {
                        catName = handler.GetCategoryName(catId, 0);
                    }
                    else
                    {
                        if (catName != handler.GetCategoryName(catId, 0))
                        {
                            p.HasDifferentCategories = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the given query and prints one section: a header carrying the title and anchor
        /// number, the entrant count, and one PersonPrinter row per person with a fee of 0. An
        /// empty or null result still prints the header and end object, so the anchor has a target.
        /// </summary>
        private static void PrintEntrantsCategory(string catName, string sql, string section,
            bool requiresNewPage, bool printSeconds, IPrintHandler handler, PrintMedias printMedia, bool allDays, CombinedCategory cat)
        {
            List<Person> persons = null;
            Person[] ps = null;
            ps = handler.Db.GetPersonsBySql(sql, allDays);
            if (ps != null)
            {
                persons = new List<Person>(ps);
            }
            if (persons != null && persons.Count > 0)
            {
                HeaderPrintObject h = null;

                handler.AddPrintObject(new EmptyPrintObject());
                if ((int)printMedia == (int)PrintMedias.EPrinter)
                {
                    // The printer shows the entrant count in the header line; HTML gets it as a
                    // separate line below.
                    h = new BoldHeaderPrintObject(catName + "     " + handler.GetString("ENTRANTS.Text") + " " + persons.Count.ToString(), true, section, printMedia, requiresNewPage);
                    handler.AddPrintObject(h);
                }
                else
                {
                    h = new HeaderPrintObject(catName, true, section, printMedia, requiresNewPage);
                    handler.AddPrintObject(h);
                }
                handler.AddPrintObject(new EmptyPrintObject());

                h.IncreaseSamePageCount();
                if (printMedia == PrintMedias.EHtml)
                {
                    handler.AddPrintObject(new DataPairPrintObject(handler.GetString("ENTRANTS.Text") + " " 
                        + persons.Count.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
                }
                foreach (Person p in persons)
                {
                    // In all-days mode the person's days are appended to p.Name itself, so the
                    // change stays on this Person object.
                    if (allDays)
                    {
                        p.Name = p.Name + "  " + cat.GetDays(p);
                    }
                    handler.AddPrintObject(new PersonPrinter(p, catName,
                        PersonPrinter.PrintTypes.ECompetitorsByCategories, printMedia,
                        0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts,
                        handler.LanguageCode, printSeconds, ""));
                    h.IncreaseSamePageCount();
                }
            }
            else
            {
                handler.AddPrintObject(new EmptyPrintObject());
                handler.AddPrintObject(new HeaderPrintObject(catName, true, section, printMedia, requiresNewPage));
                handler.AddPrintObject(new EmptyPrintObject());
            }
            handler.AddPrintObject(new EndPrintObject(true, printMedia));

        }

        /// <summary>
        /// Shorthand for FormatItem without a trailing line break.
        /// </summary>
        static string FormatItem(string item, PrintMedias printMedia, string format)
        {
            return FormatItem(item, printMedia, format, false);
        }
        /// <summary>
        /// Only HTML output is padded with the composite format, for example "{0,-5}" turns "12"
        /// into "12   ", and only HTML gets the optional line break; the printer takes the item
        /// unchanged and places it by the column positions.
        /// </summary>
        static string FormatItem(string item, PrintMedias printMedia, string format, bool newLine)
        {
            string formattedItem = item;
            if (printMedia == PrintMedias.EHtml)
            {
                formattedItem = string.Format(format, item);
                if (newLine)
                {
                    formattedItem += Utilities.NewLine();
                }
            }
            return formattedItem;
        }

        /// <summary>
        /// Gives a row of fixed size whose slots can then be set by index.
        /// </summary>
        static List<string> CreateEmptyList(int items)
        {
            List<string> l = new List<string>();
            for (int ix = 0; ix < items; ix++)
            {
                l.Add("");
            }
            return l;
        }
        #endregion
    }
    /// <summary>
    /// One bucket of relay-list rows: PrintItems holds the rows, Fees the summed category fees
    /// (club buckets only) and TeamCount the number of teams (category buckets only).
    /// </summary>
    internal class TeamContent
    {
        public int TeamCount { get; set; }
        public double Fees { get; set; }
        public List<List<string>> PrintItems { get; set; }
        public TeamContent()
        {
            Fees = 0;
            TeamCount = 0;
            PrintItems = new List<List<string>>();
        }
    }
}
