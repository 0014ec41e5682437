/*
 * Builds entrant lists for printing, grouped either by club or by category, for individual
 * competitors or relay teams. The two public entry points choose the relay or individual path from
 * PrintParameters. Each path reads its rows through handler.Db and then appends print objects to
 * the handler in the order they should appear: headers, column rows, summaries and end markers.
 * The team paths first collect rows into TeamContent instances keyed by club or category name and
 * render them afterwards, while the individual paths render straight from the person queries.
 * FormatItem pads cell text only for HTML output, and print preview relies on column positions
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Drawing;

namespace ObriRio.PrintingEngine
{
	class EntreesPrinter
	{
		/// <summary>
		/// When parameters.Relay is set, teams are listed by the selected categories, with leg
		/// persons if PrintRelayPersons is set. Otherwise individual competitors are listed by
		/// category, for the current day or all days.
		/// </summary>
		public static void PrintCompetitorsByCategories(PrintParameters parameters, IPrintHandler handler)
		{
			if (parameters.Relay)
				PrintTeamsByCategories(parameters.RequireNewPage, parameters.SelectedCategories, parameters.PrintRelayPersons, handler);
			else
				PrintCompetitorsByCategories(parameters.RequireNewPage, parameters.AllDays, parameters.SelectedCategories, handler);
		}

		/// <summary>
		/// Makes the same choice on the Relay flag for club grouping; the team variant does not use
		/// AllDays.
		/// </summary>
		public static void PrintCompetitorsByClubs(PrintParameters parameters, IPrintHandler handler)
		{
			if (parameters.Relay)
				PrintTeamsByClubs(parameters.RequireNewPage, parameters.PrintRelayPersons, handler);
			else
				PrintCompetitorsByClubs(parameters.RequireNewPage, parameters.AllDays, handler);
		}

		/// <summary>
		/// Walks competitors that are already sorted by lower-cased club and then name (see
		/// GetCompetitors). It prints a club header, one row per competitor and a summary row each
		/// time the club changes, then one more summary after the loop for the last club.
		/// </summary>
		private static void PrintCompetitorsByClubs(bool requireNewPage, bool allDays, IPrintHandler handler)
		{
			Person[] competitors = GetCompetitors(handler, allDays); 
			if (competitors == null)
				return;

			PrintMedias printMedia = handler.PrintMedia;
			bool printSeconds = handler.PrintSeconds();

			string countText = string.Format(handler.GetString("ENTRANT_COUNT.Text"), competitors.Length);
			handler.PrintHeader(countText, allDays, null);

			// Layout keys 1 to 4 supply the two position values for the total, count, loan and
			// fee-sum columns. If a key is missing, KeyNotFoundException is thrown when the first
			// summary is built.
			Dictionary<int, int[]> layouts = handler.GetLayouts( "ECompetitorsByClubsSummaryPrinter_");

			// club holds the club of the group being printed. clubCount, clubSum and clubloanCount
			// accumulate for that group and are reset after each summary.
			string club = "";
			bool first = true;
			int clubCount = 0;
			double clubSum = 0;
			int clubloanCount = 0;
			foreach (Person competitor in competitors)
			{
				if (first)
				{
					club = competitor.Club;
					handler.AddPrintObject(new BoldHeaderPrintObject(competitor.Club, true, printMedia));
				}
				// The comparison ignores case to match the LOWER(p.CLUB) ordering, so "Oslo" and
				// "OSLO" stay in one group. The first club's header is printed above, which is why
				// first == false is required here.
				if (club.ToLower() != competitor.Club.ToLower() && first == false)
				{
					//Print summary of club
					club = competitor.Club;
					string loanS = clubloanCount.ToString();
					if (clubloanCount == 0)
						loanS = "";
					ColumnPrinter[] colPrinters;
					string total = handler.GetString("TOTAL2.Text");
					// Without loans the loan column is left out and the count column gets 4
					// instead of 3 as its fourth argument, so three columns are printed instead of
					// four.
					if (clubloanCount == 0)
					{
						colPrinters = new ColumnPrinter[3];
						colPrinters[0] = new ColumnPrinter(total, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, printMedia );
						colPrinters[1] = new ColumnPrinter(clubCount.ToString(), layouts[2][0], layouts[2][1], 4, StringAlignment.Near, printMedia);
						colPrinters[2] = new ColumnPrinter(clubSum.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, printMedia);
					}
					else
					{
						colPrinters = new ColumnPrinter[4];
						colPrinters[0] = new ColumnPrinter(total, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, printMedia );
						colPrinters[1] = new ColumnPrinter(clubCount.ToString(), layouts[2][0], layouts[2][1], 3, StringAlignment.Near, printMedia );
						colPrinters[2] = new ColumnPrinter(loanS, layouts[3][0], layouts[3][1], 1, StringAlignment.Near, printMedia );
						colPrinters[3] = new ColumnPrinter(clubSum.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, printMedia );
					}
					// Print preview gets column objects; every other media gets the HTML summary
					// printer, which receives the raw counts and sum.
					if (printMedia == PrintMedias.EPrintPreview)
						handler.AddPrintObject(new MultiColumnPrintObject(colPrinters));
					else
						handler.AddPrintObject(new CompetitorsByClubsSummaryHtmlPrinter(total, clubCount, clubloanCount, clubSum, handler.PrintLayouts, handler.LanguageCode));
					handler.AddPrintObject(new EndPrintObject(true, printMedia));

					//print header of the next club
					handler.AddPrintObject(new BoldHeaderPrintObject(competitor.Club, true, printMedia, requireNewPage));
					clubloanCount = 0;
					clubSum = 0;
					clubCount = 0;
				}
				first = false;
				// Flags a person whose categories differ between days before PersonPrinter renders
				// the person.
				CheckDifferentCategories(competitor, handler);

				string categoryName = handler.GetCategoryName(competitor.CategoryId, 0);
				// The fee goes into the club sum before the row is printed. For example, fees of
				// 100 and 150 give a summary value of 250, written with double.ToString().
				double fee = handler.CalculateFee(competitor);
				clubSum += fee;
				
				handler.AddPrintObject(new PersonPrinter(competitor, categoryName, PersonPrinter.PrintTypes.ECompetitorsByClubs, printMedia, fee, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, ""));
				clubCount++;
				// Counts competitors, not days: a person with a loan card on several days adds
				// one.
				if (competitor.HasLoancardInAnyDay())
					clubloanCount++;
			}

			
			//Print summary of last club
			
			if (clubCount > 0)
			{
				string loanS = clubloanCount.ToString();
				if (clubloanCount == 0)
					loanS = "";
				ColumnPrinter[] colPrinters;
				string total = handler.GetString("TOTAL2.Text");
				if (clubloanCount == 0)
				{
					colPrinters = new ColumnPrinter[3];
					colPrinters[0] = new ColumnPrinter(total, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, printMedia );
					colPrinters[1] = new ColumnPrinter(clubCount.ToString(), layouts[2][0], layouts[2][1], 4, StringAlignment.Near, printMedia );
					colPrinters[2] = new ColumnPrinter(clubSum.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, printMedia );
				}
				else
				{
					colPrinters = new ColumnPrinter[4];
					colPrinters[0] = new ColumnPrinter(total, layouts[1][0], layouts[1][1], 2, StringAlignment.Near, printMedia );
					colPrinters[1] = new ColumnPrinter(clubCount.ToString(), layouts[2][0], layouts[2][1], 3, StringAlignment.Near, printMedia );
					colPrinters[2] = new ColumnPrinter(loanS, layouts[3][0], layouts[3][1], 1, StringAlignment.Near, printMedia );
					colPrinters[3] = new ColumnPrinter(clubSum.ToString(), layouts[4][0], layouts[4][1], 1, StringAlignment.Far, printMedia );
				}
				if (printMedia == PrintMedias.EPrintPreview)
					handler.AddPrintObject(new MultiColumnPrintObject(colPrinters));
				else
					handler.AddPrintObject(new CompetitorsByClubsSummaryHtmlPrinter(total, clubCount, clubloanCount, clubSum, handler.PrintLayouts, handler.LanguageCode));
				handler.AddPrintObject(new EndPrintObject(true, printMedia));
			}
		}

		/// <summary>
		/// Renders the club groups built by PrepareTeams: a header for each club, then one
		/// four-column row for each collected item.
		/// </summary>
		private static void PrintTeamsByClubs(bool requireNewPage, bool printLegs, IPrintHandler handler)
		{
			PrintMedias printMedia = handler.PrintMedia;
			int teamCount;
			Dictionary<string, TeamContent> teams = PrepareTeams(printLegs, handler, out teamCount);
			string countText = string.Format(handler.GetString("TEAM_COUNT.Text"), teamCount);
			handler.PrintHeader(countText, false, null);
			int index;
			foreach (string clubAndTN in teams.Keys)
			{
				index = 1;
				TeamContent tc = teams[clubAndTN];
				HeaderPrintObject hpo = null;
				handler.AddPrintObject(new EmptyPrintObject());
				if (printMedia == PrintMedias.EPrintPreview)
				{
					hpo = new BoldHeaderPrintObject(clubAndTN, true, index.ToString(), printMedia, requireNewPage);
					handler.AddPrintObject(hpo);
				}
				else
				{
					hpo = new HeaderPrintObject(clubAndTN, true, index.ToString(), printMedia, requireNewPage);
					handler.AddPrintObject(hpo);
				}
				handler.AddPrintObject(new EmptyPrintObject());

				// Called once after the header and once for each row below, so the header's count
				// ends at the number of rows plus one.
				hpo.IncreaseSamePageCount();
			
				foreach (List<string> items in tc.PrintItems)
				{
					ColumnPrinter[] cps = new ColumnPrinter[4];

					cps[0] = new ColumnPrinter(FormatItem(items[0], printMedia, "{0,-10}"), 0, 20, 1, StringAlignment.Near, printMedia);
					// Team rows are four-item lists: category, competition number, club with team
					// number, and fee. Member rows and the fee-sum row have five items with an
					// empty first item, so items[4] is read only in this branch. Member text sits
					// in items[1], and the sum sits in items[4], printed right-aligned.
					if (items[0] == "")
					{
						cps[1] = new ColumnPrinter(FormatItem(items[1], printMedia, "{0,-30}"), 20, 75, 1, StringAlignment.Near, printMedia);
						cps[2] = new ColumnPrinter(FormatItem(items[2], printMedia, "{0,5} "), 100, 100, 1, StringAlignment.Near, printMedia);
						cps[3] = new ColumnPrinter(FormatItem(items[4], printMedia, "{0,10}", true), 75, 90, 1, StringAlignment.Far, printMedia);
					}
					else
					{
						cps[1] = new ColumnPrinter(FormatItem(items[1], printMedia, "{0,-5} "), 20, 25, 1, StringAlignment.Near, printMedia);
						cps[2] = new ColumnPrinter(FormatItem(items[2], printMedia, "{0,-30}"), 25, 75, 1, StringAlignment.Near, printMedia);
						cps[3] = new ColumnPrinter(FormatItem(items[3], printMedia, "{0,10}", true), 75, 90, 1, StringAlignment.Far, printMedia);
					}
					handler.AddPrintObject(new MultiColumnPrintObject(cps, true ));

					hpo.IncreaseSamePageCount();
				}
				index++;
				handler.AddPrintObject(new EndPrintObject(true, printMedia));
			}
		}

		/// <summary>
		/// Prints one section for each combined category that has competitors, optionally preceded
		/// by an HTML link bar. A combined category with more than one subcategory is split into
		/// one section per subcategory.
		/// </summary>
		private static void PrintCompetitorsByCategories(bool requireNewPage, bool allDays, Category[] allCategories, IPrintHandler handler)
		{
			Person[] competitors = GetCompetitors(handler,allDays);
			if (competitors == null)
				return;

			//Print competitor count
			string countText = string.Format(handler.GetString("ENTRANT_COUNT.Text"), competitors.Length);
			handler.PrintHeader(countText, allDays, null);

			// The count header is printed even when no categories are selected.
			if (allCategories == null)
				return;
			int days = handler.Db.GetDayCount();

			List<CombinedCategory> categories = CombinedCategory.Combine(allCategories);

			PrintMedias printMedia = handler.PrintMedia;
			bool printSeconds = handler.PrintSeconds();

			DateTime competitionStartTime = handler.Db.GetCompetition().StartTime;
			int count = 1;
			// The link bar is built only for HTML with more than one category. Its numbering must
			// match the section loop below, because each "#n" anchor points at the section given
			// count.ToString(). Both loops start at 1 and skip categories without competitors:
			// category A with two subcategories and category B give links #1 and #2 for A's parts
			// and #3 for B.
			if (printMedia == PrintMedias.EHtml && categories.Count > 1)
			{
				string links = "";
				foreach (CombinedCategory cat in categories)
				{
					if (handler.CategoryHasCompetitors(cat))
					{
						if (cat.SubCategories.Count > 1) //split also by subatage categories found in person list
						{
							foreach (KeyValuePair<int, SubCategory> kvp in cat.SubCategories)
							{
								SubCategory subCat = kvp.Value;
								links += " <a href=\"#" + count.ToString() + "\">" + cat.Name + "-" + subCat.Name + "</a> ";
								count++;
							}
						}
						else
						{
							links += " <a href=\"#" + count.ToString() + "\">" + cat.Name + "</a> ";
							count++;
						}
					}
				}
				handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
				ColumnPrinter[] cps = new ColumnPrinter[1];
				cps[0] = new ColumnPrinter(links, 0, 100, 1, StringAlignment.Center, printMedia);
				handler.AddPrintObject(new MultiColumnPrintObject(cps));
				handler.AddPrintObject(new EndPrintObject(false, printMedia));
			}

			// Reset so that section numbers line up with the link numbers.
			count = 1;
			foreach (CombinedCategory cat in categories)
			{
				if (handler.CategoryHasCompetitors(cat))
				{
					if (cat.SubCategories.Count > 1) //split also by subatage categories found in person list
					{
						foreach (KeyValuePair<int, SubCategory> kvp in  cat.SubCategories)
						{
							SubCategory subCat = kvp.Value;
							string catName = cat.Name + "-" + subCat.Name;
							// Subcategory sections always filter on the current competition day,
							// even when allDays is set, and order rows by lower-cased name.
							string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
								subCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
							// Only the first section printed is passed false for the new-page
							// flag, so the list does not begin with a forced break.
							if (count == 1)
							{
								PrintEntrantsCategory(catName, sql, count.ToString(), false, printSeconds, handler, printMedia, allDays, cat);
							}
							else
							{
								PrintEntrantsCategory(catName, sql, count.ToString(), requireNewPage, printSeconds, handler, printMedia, allDays, cat);
							}
							count++;
						}
					}
					else
					{
						string catName = cat.Name;
						string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
							cat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
						// In all-days mode the query drops the day filter and matches every id in
						// cat.IdsForSql, and the section name gets the day list from GetDays(days,
						// false).
						if (allDays)
						{
							sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}",
							cat.IdsForSql, "LOWER(p.NAME) ASC");
							catName = catName + "  " + cat.GetDays(days, false);
						}
						if (count == 1)
						{
							PrintEntrantsCategory(catName, sql, count.ToString(), false, printSeconds, handler, printMedia, allDays, cat);
						}
						else
						{
							PrintEntrantsCategory(catName, sql, count.ToString(), requireNewPage, printSeconds, handler, printMedia, allDays, cat);
						}
						count++;
					}
				}
			}
		}

		/// <summary>
		/// Lists teams by category: the team count, an optional HTML link bar, then for each
		/// category a header and two-column rows. A category without teams still gets a bare
		/// header.
		/// </summary>
		private static void PrintTeamsByCategories(bool requireNewPage, Category[] allCategories, bool printLegs, IPrintHandler handler)
		{
			PrintMedias printMedia = handler.PrintMedia;
			int teamCount;
			Dictionary<string, TeamContent> teams = PrepareTeams(allCategories, printLegs, handler, out teamCount);
			string countText = string.Format(handler.GetString("TEAM_COUNT.Text"), teamCount);
			handler.PrintHeader(countText, false, null);
			int index = 0;
			// Anchors here start at 0, matching the index later passed as the section of each
			// category header.
			if (printMedia == PrintMedias.EHtml && teams.Keys.Count > 1)
			{
				string links = "";
				foreach (string catName in teams.Keys)
				{
					links += " <a href=\"#" + index.ToString() + "\">" + catName + "</a> ";
					index++;
				}
				handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
				ColumnPrinter[] cps = new ColumnPrinter[1];
				cps[0] = new ColumnPrinter(links, 0, 100, 1, StringAlignment.Center, printMedia);
				handler.AddPrintObject(new MultiColumnPrintObject(cps));
				handler.AddPrintObject(new EndPrintObject(false, printMedia));
			}
			index = 0;
			foreach (string catName in teams.Keys)
			{				
				TeamContent tc = teams[catName];
				if (tc.PrintItems.Count > 0)
				{
					HeaderPrintObject hpo = null;					
					handler.AddPrintObject(new EmptyPrintObject());
					if (printMedia == PrintMedias.EPrintPreview)
					{
						hpo = new BoldHeaderPrintObject(catName + "     " + handler.GetString("TEAM_COUNT2.Text") + " " + tc.TeamCount.ToString(), true, index.ToString(), printMedia, requireNewPage);
						handler.AddPrintObject(hpo);
					}
					else
					{
						hpo = new HeaderPrintObject(catName, true, index.ToString(), printMedia, requireNewPage);
						handler.AddPrintObject(hpo);
					}
					handler.AddPrintObject(new EmptyPrintObject());
					hpo.IncreaseSamePageCount();
					// The HTML header carries only the category name, so the team count is printed
					// as a separate line.
					if (printMedia == PrintMedias.EHtml)
					{
						handler.AddPrintObject(new DataPairPrintObject(handler.GetString("TEAM_COUNT2.Text") + " " + tc.TeamCount.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
					}

					foreach (List<string> items in tc.PrintItems)
					{
						ColumnPrinter[] cps = new ColumnPrinter[2];

						// Column 0 holds the competition number for team rows and is empty for
						// member rows, whose text is in items[1].
						cps[0] = new ColumnPrinter(FormatItem(items[0], printMedia, "{0,-5}"), 0, 10, 1, StringAlignment.Far, printMedia);
						cps[1] = new ColumnPrinter(FormatItem(items[1], printMedia, "{0,-35}", true), 10, 60, 1, StringAlignment.Near, printMedia);
						handler.AddPrintObject(new MultiColumnPrintObject(cps, true ));

						hpo.IncreaseSamePageCount();
					}
				}
				else
				{
					handler.AddPrintObject(new EmptyPrintObject());
					handler.AddPrintObject(new HeaderPrintObject(catName, true, index.ToString(), printMedia, requireNewPage));
					handler.AddPrintObject(new EmptyPrintObject());
				}
				index++;
				handler.AddPrintObject(new EndPrintObject(true, printMedia));
			}
		}

		/// <summary>
		/// Builds content for each club from all teams of the competition. Each club's list ends
		/// with a sum row that holds the formatted total fee.
		/// </summary>
		private static Dictionary<string, TeamContent> PrepareTeams(bool printLegs, IPrintHandler handler, out int teamCount)
		{
			teamCount = 0;
			Dictionary<string, TeamContent> lines = new Dictionary<string, TeamContent>();
			Dictionary<int, Category> allCategories = new Dictionary<int, Category>();
			// Builds an id lookup table. A team whose CategoryId is not in it throws
			// KeyNotFoundException in the loop below.
			Category[] temp = handler.Db.GetAllCategories();
			if (temp != null)
			{
				foreach (Category c in temp)
					allCategories.Add(c.Id, c);
			}

			List<Team> teams = handler.Db.GetTeams(0, "");
			teamCount = teams.Count;
			if (teams.Count > 0)
			{
				// The loop starts a new club whenever ClubName differs from the previous team, so
				// it needs one club's teams to be next to each other after this sort. A club that
				// came back later would reach lines.Add with an existing key, and that throws
				// ArgumentException.
				teams.Sort(TeamSorter.CreateCategorySorter(allCategories));
				string club = "";
				TeamContent tc = null;
				foreach (Team team in teams)
				{					
					Category category = allCategories[team.CategoryId];
					if (club == "")
					{
						club = team.ClubName;
						tc = new TeamContent();
					}
					else if (team.ClubName != club) //New Club
					{
						//Print the sum of fees
						List<string> sums = CreateEmptyList(5);
						sums[4] = Utilities.FormatCurrency(tc.Fees);
						tc.PrintItems.Add(sums);

						lines.Add(club, tc);
						tc = new TeamContent();
						club = team.ClubName;
					}

					List<string> items = new List<string>();
					items.Add( category.Name);
					items.Add( team.CompNo.ToString());
					string no = team.ClubName;
					if (team.TeamNo > 0)
						no = no + " " + team.TeamNo.ToString();
					items.Add(no);
					items.Add( Utilities.FormatCurrency(category.FeeAmount));
					// For example, three teams in categories costing 30, 30 and 45 give a sum row
					// of FormatCurrency(105).
					tc.Fees += category.FeeAmount;
					tc.PrintItems.Add(items);

					//Get the team members
					if (printLegs)
					{
						List<Person> team_members = handler.Db.GetPersonsOfTeam(team.Id);
						foreach (Person member in team_members)
						{
							items = CreateEmptyList(5);
							if (member.Name == "")
								items[1] = "Vacant";
							else
								items[1] = member.Name + ", " + member.CardNo.ToString();
							tc.PrintItems.Add(items);
						}
					}					
				}
				// No later club change closes the last club, so its sum row and its entry are
				// added here. This block runs only when there is at least one team, so tc is set
				// by now.
				List<string> lastSums = CreateEmptyList(5);
				lastSums[4] = Utilities.FormatCurrency(tc.Fees);
				tc.PrintItems.Add(lastSums);
				lines.Add(club, tc);
			}
				
			return lines;
		}

		/// <summary>
		/// Builds content for each category in the order of allCategories, with teamCount summing
		/// teams over all of them. A category without teams gets an empty TeamContent so that its
		/// header is still printed. lines.Add throws ArgumentException if two categories share a
		/// name.
		/// </summary>
		private static Dictionary<string, TeamContent> PrepareTeams(Category[] allCategories, bool printLegs, IPrintHandler handler, out int teamCount)
		{
			teamCount = 0;
			Dictionary<string, TeamContent> lines = new Dictionary<string, TeamContent>();
			if (allCategories != null)
			{
				foreach (Category category in allCategories)
				{
					List<Team> teams = handler.Db.GetTeams(category.Id, "");
					teamCount = teamCount + teams.Count;
					if (teams.Count < 1)
					{
						lines.Add(category.Name, new TeamContent());
						continue;
					}
					TeamContent tc = new TeamContent();
					tc.TeamCount = teams.Count;
					foreach (Team team in teams)
					{
						List<string> items = new List<string>();
						items.Add(team.CompNo.ToString());
						string no = team.ClubName;
						if (team.TeamNo > 0)
							no = no + " " + team.TeamNo.ToString();
						items.Add(no);
						tc.PrintItems.Add(items);

						//Get the team members
						if (printLegs)
						{
							List<Person> team_members = handler.Db.GetPersonsOfTeam(team.Id);
							foreach (Person member in team_members)
							{
								// Member rows are three-item lists with the text in items[1]; the
								// two-column renderer reads only items[0] and items[1].
								items = CreateEmptyList( 3);
								if (member.Name == "")
									items[1] = "Vacant";
								else
									items[1] = member.Name + ", " + member.CardNo.ToString();
								tc.PrintItems.Add(items);
							}
						}
					}
					lines.Add(category.Name, tc);
				}
			}
			
			return lines;
		}

		/// <summary>
		/// Returns persons joined with their day rows, ordered by lower-cased club and then name,
		/// which the club grouping depends on. Without allDays only the current competition day is
		/// read. A null result makes both individual printers return before printing anything.
		/// </summary>
		private static Person[] GetCompetitors(IPrintHandler handler, bool allDays)
		{
			string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ORDER BY LOWER(p.CLUB), p.NAME",
				Database.CurrentCompetitionDay.CompetitionDay);
			if (allDays)
				sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.ID = pd.PERSON_ID ORDER BY LOWER(p.CLUB), p.NAME";
			return handler.Db.GetPersonsBySql(sql, allDays);
		}

		/// <summary>
		/// Sets HasDifferentCategories when the person's day categories resolve to at least two
		/// different names, stopping at the first mismatch. It compares names, not ids, so two ids
		/// with the same name count as one category. The flag is only ever set here, never cleared.
		/// </summary>
		public static void CheckDifferentCategories(Person p, IPrintHandler handler)
		{
			if (p.CategoriesOfDays != null)
			{
				string cat = "";
				foreach (int catId in p.CategoriesOfDays.Values)
				{
					if (cat == "")
					{
						cat = handler.GetCategoryName(catId, 0);
					}
					else if (cat != handler.GetCategoryName(catId, 0))
					{
						p.HasDifferentCategories = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Runs the given query and prints one category section: a header, an entrant count (inside
		/// the header for print preview, as a separate line for HTML), one PersonPrinter per
		/// person, then the end marker. If there are no rows or the result is null, only a bare
		/// header and the end marker are printed.
		/// </summary>
		private static void PrintEntrantsCategory(string catName, string sql, string section, bool requiresNewPage, bool printSeconds,
				IPrintHandler handler, PrintMedias printMedia, bool allDays, CombinedCategory cat)
		{
			List<Person> competitors = null;
			Person[] tmpCompetitors = null;
			
			tmpCompetitors = handler.Db.GetPersonsBySql(sql, allDays);
			if (tmpCompetitors != null)
				competitors = new List<Person>(tmpCompetitors);
			
			if (competitors != null && competitors.Count > 0)
			{
				HeaderPrintObject hpo = null;
				handler.AddPrintObject(new EmptyPrintObject());
				if (printMedia == PrintMedias.EPrintPreview)
				{
					hpo = new BoldHeaderPrintObject(catName + "     " + handler.GetString("ENTRANTS.Text") + " " + competitors.Count.ToString(), true, section, printMedia, requiresNewPage);
					handler.AddPrintObject(hpo);
				}
				else
				{
					hpo = new HeaderPrintObject(catName, true, section, printMedia, requiresNewPage);
					handler.AddPrintObject(hpo);
				}
				handler.AddPrintObject(new EmptyPrintObject());

				hpo.IncreaseSamePageCount();
				if (printMedia == PrintMedias.EHtml)
				{
					handler.AddPrintObject(new DataPairPrintObject(handler.GetString("ENTRANTS.Text") + " " + competitors.Count.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
				}

				foreach (Person p in competitors)
				{
					// In all-days mode the day list is appended to Name on the fetched Person
					// object itself, so it shows up in the printed row.
					if (allDays)
						p.Name = p.Name + "  " + cat.GetDays(p);
					handler.AddPrintObject(new PersonPrinter(p, catName, PersonPrinter.PrintTypes.ECompetitorsByCategories, printMedia, 0, handler.GetString("LOAN_LETTER.Text"), handler.PrintLayouts, handler.LanguageCode, printSeconds, ""));
					hpo.IncreaseSamePageCount();
				}
			}
			else //print category header even if there are no competitors
			{
				handler.AddPrintObject(new EmptyPrintObject());
				handler.AddPrintObject(new HeaderPrintObject(catName, true, section, printMedia, requiresNewPage));
				handler.AddPrintObject(new EmptyPrintObject());
			}
			handler.AddPrintObject(new EndPrintObject(true, printMedia));
		}
		
		private static string FormatItem(string item, PrintMedias printMedia, string format)
		{
			return FormatItem(item, printMedia, format, false);
		}

		/// <summary>
		/// Only HTML output is padded, using a composite format such as "{0,-30}" (left-aligned to
		/// 30 characters) and optionally followed by Utilities.NewLine(). Other media get the item
		/// unchanged.
		/// </summary>
		private static string FormatItem(string item, PrintMedias printMedia, string format, bool newLine)
		{
			string s = item;
			if (printMedia == PrintMedias.EHtml)
			{
				s = string.Format(format, item);
				if(newLine)
					s += Utilities.NewLine();
			}
			return s;
		}

		/// <summary>
		/// Pre-filling empty strings lets callers set any single slot by index without range
		/// errors.
		/// </summary>
		private static List<string> CreateEmptyList(int items)
		{
			List<string> ls = new List<string>();
			for (int i = 0; i < items; i++)
				ls.Add("");
			return ls;
		}
	}

	/// <summary>
	/// Holds the collected rows for one club or category. The category listing uses TeamCount, the
	/// club listing uses Fees, and each PrintItems entry is one row of cell strings.
	/// </summary>
	class TeamContent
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
