/*
 * Builds printable report pages about a competition: category, fee and course tables; electronic
 * card counts per category; and entrant, fee and loan-card totals per club. Each public entry
 * point queries the database through the handler's Db, prints a header through the handler, then
 * appends print objects such as rows, spacers and end markers to the handler's object list in page
 * order. The category report runs four private sections in a fixed order and threads a running
 * index through them. That index is used to find an earlier column header row again, so a column
 * with no data in any row can be blanked after all rows are known. Most queries are chosen by the
 * allDays flag: all competition days, or only Database.CurrentCompetitionDay.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.AreaMatch;
using ObriRio.CommunicationClasses;
using ObriRio.LanguageHandler;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
	/// <summary>
	/// Holds only static report builders; the private constructor below keeps it from being
	/// instantiated.
	/// </summary>
	internal class InfoPrinter
	{
		private InfoPrinter(){}

		/// <summary>
		/// Prints the full category report: the header counts combined categories and courses, then
		/// category, fee, course and per-course control sections follow. The order of the calls
		/// matters, because each section advances courseClimbItemIndex by the number of objects it
		/// adds.
		/// </summary>
		public static void PrintCategoryInfo(bool allDays, bool relay, IPrintHandler handler)
		{
			// Counts the print objects added before the course data column header, so
			// PrintCourseInfo can fetch that row by index later.
			int courseClimbItemIndex = 0;
			Course[] allCourses = null;

			Category[] cats = null;
			if(allDays)
			{
				allCourses = handler.Db.GetAllCourses();
				cats = handler.Db.GetAllCategories();
			}
			else
			{
				allCourses = handler.Db.GetCoursesOfCurrentDay();
				cats = handler.Db.GetCategoriesOfCurrentDay();
			}

			// A null course list counts as zero courses in the header and skips both course
			// sections further down.
			int courseCount = 0;
			if(allCourses != null)
			{
				courseCount = allCourses.Length;
			}

			// Combined categories, not raw category rows, are what the header counts and every
			// section iterates.
			List<CombinedCategory> combinedCats = CombinedCategory.Combine(cats);

			string headerText = string.Format(handler.GetString("CATEGORIES.Text"), combinedCats.Count, courseCount);
			handler.PrintHeader(headerText, allDays, null);
			// The header is printed even when there are no categories, so an empty report still
			// has its title line.
			if(cats == null)
			{
				return;
			}
			PrintMedias printMedia = handler.PrintMedia;

			// Print category info
			PrintCategoryInfo(handler, allDays, relay, combinedCats, ref courseClimbItemIndex, printMedia);
			
			// Print fees info
			PrintFeesInfo(handler, allDays, relay, combinedCats, ref courseClimbItemIndex, printMedia);

			// Print course info
			PrintCourseInfo(handler, allDays, allCourses, ref courseClimbItemIndex, printMedia);

			// Takes no index, because nothing after it needs to locate earlier objects.
			PrintCoursesData(handler, allDays, allCourses, printMedia);
		}

		/// <summary>
		/// Prints the entrant total, then one row per combined category splitting entrants into
		/// own, loan and missing cards, with a row total.
		/// </summary>
		public static void PrintCardCount(bool allDays, IPrintHandler handler)
		{
			string sql = "";
			// All days counts every PERSON row; a single day counts PERSON_DAY rows for the
			// current competition day only.
			if(allDays)
			{
				sql = String.Format("SELECT COUNT(*) FROM PERSON");
			}
			else
			{
				sql = String.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0}", Database.CurrentCompetitionDay.CompetitionDay);
			}

			int count = handler.Db.GetCountBySql(sql);

			string headerText = string.Format(handler.GetString("ENTRANT_COUNT.Text"), count);
			handler.PrintHeader(headerText, allDays, null);


			Category[] cats = null;
			if(allDays)
			{
				cats = handler.Db.GetAllCategories();
			}
			else
			{
				cats = handler.Db.GetCategoriesOfCurrentDay();
			}

			if(cats == null)
			{
				return;
			}
			PrintMedias printMedia = handler.PrintMedia;

			// The first row uses localized column titles laid out with the same CardPrinter as the
			// data rows, so titles and values line up.
			handler.AddPrintObject(new EmptyPrintObject());
			handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CARD_COUNT.Text"), false, printMedia));
			handler.AddPrintObject(new EmptyPrintObject());
			handler.AddPrintObject(new CardPrinter(handler.GetString("CATEGORY.Text"), handler.GetString("OWN.Text"), handler.GetString("LOAN.Text"), handler.GetString("MISSING.Text"), handler.GetString("TOTAL2.Text"), printMedia));
			handler.AddPrintObject(new EmptyPrintObject());

			List<CombinedCategory> combinedCats = CombinedCategory.Combine(cats);

			Person[] persons = new Person[0];
			int itemCount;
			int ownCardCount;
			int loanCardCount;
			int missingCardCount;
			int totalCount;

			// All days matches every category id merged into the combined category through
			// IdsForSql; a single day matches its one Id on the current day. Both sort by
			// lower-cased name.
			foreach(CombinedCategory comCat in combinedCats)
			{
				if(allDays)
				{
					sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}", comCat.IdsForSql, "LOWER(p.NAME) ASC");
				}
				else
				{
					sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}", comCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
				}
				persons = handler.Db.GetPersonsBySql(sql, allDays);
				// The counters are reset for each category, so each row shows only that category's
				// entrants.
				ownCardCount = 0;
				loanCardCount = 0;
				missingCardCount = 0;
				totalCount = 0;
				if(persons != null)
				{
					foreach(Person person in persons)
					{
						totalCount++;
						// A card number below 1 counts as missing before the loan check, so an
						// entrant with no card is never counted as a loan. The three counts always
						// add up to totalCount.
						if(person.CardNo < 1)
						{
							missingCardCount++;
						}
						else if(person.HasLoancardInAnyDay())
						{
							loanCardCount++;
						}
						else
						{
							ownCardCount++;
						}
					}
				}
				handler.AddPrintObject(new CardPrinter(comCat.Name, ownCardCount.ToString(), loanCardCount.ToString(), missingCardCount.ToString(), totalCount.ToString(), printMedia));
			}
			handler.AddPrintObject(new EndPrintObject(false, printMedia));
		}


		/// <summary>
		/// Prints one row per club with entrants or teams, fees and loan cards. The header total is
		/// the number of persons, even in relay mode.
		/// </summary>
		public static void PrintSummaryByClubs(bool allDays, bool relay, IPrintHandler handler)
		{
			Person[] persons = null;
			if(allDays)
			{
				persons = handler.Db.GetAllPersons(allDays);
			}
			else
			{
				persons = handler.Db.GetAllPersonsOfCurrentDay();
			}
			// With no persons loaded, nothing is printed, not even the header.
			if(persons == null)
			{
				return;
			}

			string headerText = string.Format(handler.GetString("ENTRANT_COUNT.Text"), persons.Length);
			handler.PrintHeader(headerText, allDays, null);
		
			// Distinct club names come from team club names in relay mode and from person clubs
			// otherwise. Contains keeps each name once, and Sort orders them for the rows.
			List<string> clubs = new List<string>();
			if(relay)
			{
				List<Team> teams = handler.Db.GetTeams(0, "");
				foreach(Team team in teams)
				{
					if(!clubs.Contains(team.ClubName))
					{
						clubs.Add(team.ClubName);
					}
				}
			}
			else
			{
				foreach(Person person in persons)
				{
					if(!clubs.Contains(person.Club))
					{
						clubs.Add(person.Club);
					}
				}
			}
			clubs.Sort();

			PrintMedias printMedia = handler.PrintMedia;
			handler.AddPrintObject(new HeaderPrintObject("", false, printMedia));
			ColumnPrinter[] columns = new ColumnPrinter[]{	new ColumnPrinter(handler.GetString("CLUB.Text"), 0, 20, 1, StringAlignment.Near, printMedia),
															new ColumnPrinter(handler.GetString("COMPETITORS.Text"), 20, 50, 5, StringAlignment.Center, printMedia),
															new ColumnPrinter(handler.GetString("FEES.Text"), 50, 75, 1, StringAlignment.Center, printMedia),
															new ColumnPrinter(handler.GetString("LOAN_CARDS.Text"), 75, 100, 1, StringAlignment.Center, printMedia)};
			// Relay mode changes only the second column title to teams. The layout stays the same.
			if(relay)
			{
				columns[1] = new ColumnPrinter(handler.GetString("TEAMS.Text"), 20, 50, 5, StringAlignment.Center, printMedia);
			}
			handler.AddPrintObject(new MultiColumnPrintObject(columns));
			handler.AddPrintObject(new EmptyPrintObject());

			int count;
			double fees;
			int loancards;

			string sql;
			foreach(string club in clubs)
			{
				count = 0;
				fees = 0;
				loancards = 0;
				sql = "";
				
				if(relay)
				{
					// The club name is passed through FormatDatabaseString before GetTeams. Count
					// is the number of teams, and loan cards are summed over all members of every
					// team.
					List<Team> teams = handler.Db.GetTeams(0, Utilities.FormatDatabaseString(club));
					count = teams.Count;
					foreach(Team team in teams)
					{
						bool lateRegistered = false;
						List<Person> members = handler.Db.GetPersonsOfTeam(team.Id);
						foreach(Person person in members)
						{
							if(person.LoanCard)
							{
								loancards++;
							}
							// The late flag is taken from the team's first member, so that one
							// person decides whether the team pays the normal or the late category
							// fee.
							if(members.Count > 0)
							{
								lateRegistered = members[0].LateRegistered;
							}
						}

						// CategoryFees and CategoryLateFees are indexed by the team's category id,
						// and the value is cast to double. A missing entry raises whatever the
						// handler's collection raises.
						double categoryFee = (double)handler.CategoryFees[team.CategoryId];
						if(lateRegistered)
						{
							categoryFee = (double)handler.CategoryLateFees[team.CategoryId];
						}
						fees += categoryFee;
					}
				}
				else
				{
					if(allDays)
					{
						sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID", Utilities.FormatDatabaseString(club));
					}
					else
					{
						sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", Utilities.FormatDatabaseString(club), Database.CurrentCompetitionDay.CompetitionDay);
					}
				
					// This reuses the persons variable that fed the header. The header has already
					// been printed, so overwriting it is harmless. Each person's fee comes from
					// handler.CalculateFee, and loan cards count if used on any day.
					persons = handler.Db.GetPersonsBySql(sql, allDays);
					if(persons != null)
					{
						count = persons.Length;
					
						foreach(Person person in persons)
						{
							if(person.HasLoancardInAnyDay())
							{
								loancards++;
							}

							fees += handler.CalculateFee(person);
						}
					}
				}

				// Fees are printed with plain double ToString, with no fixed decimals, unlike
				// course lengths.
				columns = new ColumnPrinter[]{	new ColumnPrinter(club, 0, 20, 1, StringAlignment.Near, printMedia),
													new ColumnPrinter(count.ToString(), 20, 50, 5, StringAlignment.Center, printMedia),
													new ColumnPrinter(fees.ToString(), 50, 75, 1, StringAlignment.Center, printMedia),
													new ColumnPrinter(loancards.ToString(), 75, 100, 1, StringAlignment.Center, printMedia)};
				handler.AddPrintObject(new MultiColumnPrintObject(columns));
			}

			handler.AddPrintObject(new EndPrintObject(false, printMedia));
		}

		/// <summary>
		/// For each course, lists the category names that use it beside its control codes. It
		/// prints nothing for HTML output or when there are no courses.
		/// </summary>
		private static void PrintCoursesData(IPrintHandler handler, bool allDays, Course[] allCourses, PrintMedias printMedia)
		{
			if(allCourses != null && printMedia != PrintMedias.EHtml)
			{
				handler.AddPrintObject(new HeaderPrintObject("", false, printMedia, true));
				foreach(Course course in allCourses)
				{
					string data = course.Name;
					// In all-days mode the competition id is added in brackets, so courses with
					// the same name on different days can be told apart.
					if(allDays)
					{
						data += "  [" + course.CompetitionId.ToString() + "]";
					}
					BoldHeaderPrintObject cheader = new BoldHeaderPrintObject(handler.GetString("COURSE2.Text") + " " + data, false, printMedia);
					handler.AddPrintObject(cheader);
					
					Category[] cats = handler.Db.GetCategoriesOfCourse(course.Id);
					if(cats != null && cats.Length > 0)
					{
						List<string> catNames = new List<string>();
						foreach(Category category in cats)
						{
							// A category with more than one sub-category lists only the
							// sub-categories whose CourseIdList includes this course, named as
							// category-subcategory. A category with a single sub-category is
							// listed by its own name.
							if(category.SubCategories.Count > 1)
							{
								foreach(SubCategory subCat in category.SubCategories.Values)
								{
									if(subCat.CourseIdList.Contains(course.Id))
									{
										catNames.Add(category.Name + "-" + subCat.Name);
									}
								}
							}
							else
							{
								catNames.Add(category.Name);
							}
						}

						// The table has as many rows as the longer of its two lists. For example,
						// 12 control points and 3 category names give 12 rows, with names in the
						// first three and blanks below.
						int rowCount = course.ControlPoints.Count;
						if(catNames.Count > rowCount)
						{
							rowCount = catNames.Count;
						}
						
						ColumnPrinter[] columns;
						for(int i=0; i<rowCount; i++)
						{
							columns = new ColumnPrinter[]{	null,
															null,
															null,
															null};

							// Only the first row carries the two label columns. Later rows put
							// empty text there so the four-column layout stays the same.
							if(i == 0)
							{	
								columns[0] = new ColumnPrinter(handler.GetString("CATEGORIES2.Text"), 0, 15, 1, StringAlignment.Near,printMedia);
								columns[2] = new ColumnPrinter(handler.GetString("CONTROLCODES.Text"), 60, 80, 1, StringAlignment.Near,printMedia);
							}
							else
							{
								columns[0] = new ColumnPrinter("", 0, 15, 1, StringAlignment.Near,printMedia);
								columns[2] = new ColumnPrinter("", 60, 80, 1, StringAlignment.Near,printMedia);
							}

							if(i < catNames.Count)
							{
								columns[1] = new ColumnPrinter(catNames[i], 15, 60, 1, StringAlignment.Near,printMedia);
							}
							else
							{
								columns[1] = new ColumnPrinter("", 15, 60, 1, StringAlignment.Near,printMedia);
							}

							if(i < course.ControlPoints.Count)
							{
								columns[3] = new ColumnPrinter(course.ControlPoints.Values[i].Controlcode, 80, 100, 1, StringAlignment.Near, printMedia);
							}
							else
							{
								columns[3] = new ColumnPrinter("", 80, 100, 1, StringAlignment.Near, printMedia);
							}
							
							handler.AddPrintObject(new MultiColumnPrintObject(columns));
							// Counts each added row, plus the trailing empty line, on the course
							// header, so the header's count matches the objects that follow it.
							cheader.IncreaseSamePageCount();
						}
						handler.AddPrintObject(new EmptyPrintObject(printMedia));
						cheader.IncreaseSamePageCount();
					}
				}
				handler.AddPrintObject(new EndPrintObject(false, printMedia));
			}
		}

		/// <summary>
		/// Prints one row per course: name, distinct competitors, length, controls and climb. If no
		/// course has any climb, the climb column title is blanked afterwards.
		/// </summary>
		private static void PrintCourseInfo(IPrintHandler handler, bool allDays, Course[] allCourses, ref int courseClimbItemIndex, PrintMedias printMedia)
		{
			if(allCourses != null)
			{
				bool climbCountsFound = false;

				handler.AddPrintObject(new EmptyPrintObject());
				handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("COURSE_DATA.Text"), false, printMedia, true));
				handler.AddPrintObject(new EmptyPrintObject());
				// After these three objects, the index equals the position of the column header
				// row added next, which the blanking step below reads back.
				courseClimbItemIndex += 3;
				ColumnPrinter[] columns = new ColumnPrinter[]{	new ColumnPrinter(handler.GetString("COURSE2.Text"), 0, 35, 1, StringAlignment.Near, printMedia),
																new ColumnPrinter(handler.GetString("COMPETITORS.Text"), 35, 52, 1, StringAlignment.Center, printMedia),
																new ColumnPrinter(handler.GetString("LENGHTS.Text"), 52, 67, 1, StringAlignment.Center, printMedia),
																new ColumnPrinter(handler.GetString("CONTROL_COUNT.Text"), 67, 84, 1, StringAlignment.Center, printMedia),
																new ColumnPrinter(handler.GetString("CLIMB_SUM.Text"), 84, 100, 1, StringAlignment.Center, printMedia)};
				handler.AddPrintObject(new MultiColumnPrintObject(columns));
			
				foreach(Course course in allCourses)
				{
					columns = new ColumnPrinter[]{	null,
													null,
													null,
													null,
													null};
					string data = course.Name;
					if(allDays)
					{
						data += "  [" + course.CompetitionId.ToString() + "]";
					}
					columns[0] = new ColumnPrinter(data, 0, 35, 1, StringAlignment.Near, printMedia);
					// Competitors are gathered from every category using the course. Contains
					// stops a person already listed from being added again, so the result depends
					// on how Person instances compare.
					List<Person> competitors = new List<Person>();

					Category[] cats = handler.Db.GetCategoriesOfCourse(course.Id);
					if(cats != null)
					{
						foreach(Category cat in cats)
						{
							if(cat.SubCategories.Count > 1)
							{
								foreach(SubCategory subCat in cat.SubCategories.Values)
								{
									if(subCat.CourseIdList.Contains(course.Id))
									{
										Course[] subCats = handler.Db.GetCoursesOfSubcategory(subCat.Id);
										if(subCats != null)
										{
											// When the sub-category has several courses, only
											// entrants assigned to this exact course are counted.
											// Otherwise every entrant of the sub-category counts.
											// These queries always filter on the current
											// competition day, even in all-days mode.
											if(subCats.Length > 1)
											{
												string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.COURSEID = {0} AND pd.SUBCATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}",
													course.Id, 
													subCat.Id, 
													Database.CurrentCompetitionDay.CompetitionDay);
												Person[] persons = handler.Db.GetPersonsBySql(sql);
												if(persons != null)
												{
													foreach(Person person in persons)
													{
														if(!competitors.Contains(person))
														{
															competitors.Add(person);
														}
													}
												}
											}
											else
											{
												string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}",
													subCat.Id, 
													Database.CurrentCompetitionDay.CompetitionDay);
												Person[] persons = handler.Db.GetPersonsBySql(sql);
												if(persons != null)
												{
													foreach(Person person in persons)
													{
														if(!competitors.Contains(person))
														{
															competitors.Add(person);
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
								// With one or no split, only the first sub-category is read. The
								// values list is expected to hold at least one entry.
								SubCategory subCat = cat.SubCategories.Values[0];
								Course[] subCats = handler.Db.GetCoursesOfSubcategory(subCat.Id);
								if(subCats != null)
								{
									if(subCats.Length > 1)
									{
										string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.COURSEID = {0} AND pd.SUBCATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}",
											course.Id, 
											subCat.Id, 
											Database.CurrentCompetitionDay.CompetitionDay);
										Person[] persons = handler.Db.GetPersonsBySql(sql);
										if(persons != null)
										{
											foreach(Person person in persons)
											{
												if(!competitors.Contains(person))
												{
													competitors.Add(person);
												}
											}
										}
									}
									else
									{
										// A single-course category takes everyone in the category
										// for the current day instead of querying by course.
										Person[] persons = handler.Db.GetPersonsOfCurrentDay(cat.Id, "");
										if(persons != null)
										{
											foreach(Person person in persons)
											{
												if(!competitors.Contains(person))
												{
													competitors.Add(person);
												}
											}
										}
									}
								}
							}
						}
					}

					// The printed control count is one less than the number of control points, so
					// 11 points show as 10.
					int controlCount = (course.ControlPoints.Count-1);

					columns[1] = new ColumnPrinter(competitors.Count.ToString(), 35, 52, 1, StringAlignment.Center, printMedia);
					columns[2] = new ColumnPrinter(string.Format("{0:0.00}", course.Length), 52, 67, 1, StringAlignment.Center, printMedia);
					columns[3] = new ColumnPrinter(controlCount.ToString(), 67, 84, 1, StringAlignment.Center, printMedia);
					// Zero or negative climb prints an empty cell, and only a positive climb marks
					// the column as used.
					if(course.ClimbAmount > 0)
					{
						columns[4] = new ColumnPrinter(course.ClimbAmount.ToString(), 84, 100, 1, StringAlignment.Center, printMedia);
						climbCountsFound = true;
					}
					else
					{
						columns[4] = new ColumnPrinter("", 84, 100, 1, StringAlignment.Center, printMedia);
					}
					handler.AddPrintObject(new MultiColumnPrintObject(columns));
				}

				// Blanks the climb title (column 4) in the header row saved at
				// courseClimbItemIndex. Any exception, such as the object not being a
				// MultiColumnPrintObject, is swallowed, so this step can only leave the title in
				// place, never stop the report.
				if(!climbCountsFound)
				{
					try
					{
						IPrintable printable = null;
						handler.GetPrintObject(ref printable, courseClimbItemIndex);
						if(printable != null)
						{
							ColumnPrinter column = null;
							((MultiColumnPrintObject)printable).GetColumn(ref column, 4);
							if(column != null)
							{
								column.Text = "";
							}
						}
					}
					catch
					{

					}
				}
				handler.AddPrintObject(new EndPrintObject(false, printMedia));
			}
		}

		/// <summary>
		/// Sums entry fees over every day of every combined category and prints how many entries
		/// were charged each distinct amount, then the grand total. Categories with no positive fee
		/// are skipped.
		/// </summary>
		private static void PrintFeesInfo(IPrintHandler handler, bool allDays, bool relay, List<CombinedCategory> cats, ref int courseClimbItemIndex, PrintMedias printMedia)
		{
			// Maps the fee amount's string form to how many entries paid it. For example, three
			// normal entries at 10 and one late at 15 print as 3 x 10 and 1 x 15, with a total of
			// 45.
			Dictionary<string, int> fees = new Dictionary<string, int>();
			double feeAmount = 0d;

			foreach(CombinedCategory combinedCat in cats)
			{
				foreach(int day in combinedCat.Categories.Keys)
				{
					// Categories is keyed by day, and each value is cast to Category.
					Category cat = (Category)combinedCat.Categories[day];
					if(cat.FeeAmount > 0)
					{
						if(relay)
						{
							CalculateRelayFees(cat, handler, fees, ref feeAmount);
						}
						else
						{
							CalculatePersonalFees(cat, handler, allDays, day, fees, ref feeAmount);
						}
					}
				}
			}

			// HTML output, or having no fees, skips the whole section, and then the index is not
			// advanced, which keeps it matching the objects actually added.
			if(fees.Count > 0 && printMedia != PrintMedias.EHtml)
			{
				handler.AddPrintObject(new EmptyPrintObject());
				handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("FEES.Text"), false, printMedia, true));
				handler.AddPrintObject(new EmptyPrintObject());
				courseClimbItemIndex += 3;

				// Rows follow the dictionary's enumeration order, not sorted by amount.
				foreach(string feeStr in fees.Keys)
				{
					ColumnPrinter[] columns = new ColumnPrinter[]{	new ColumnPrinter(fees[feeStr].ToString(), 0, 10, 1, StringAlignment.Far, printMedia),
																	new ColumnPrinter("x", 11, 12, 1, StringAlignment.Center, printMedia),
																	new ColumnPrinter(feeStr, 13, 100, 1, StringAlignment.Near, printMedia)};
					handler.AddPrintObject(new MultiColumnPrintObject(columns));
					courseClimbItemIndex += 1;
				}

				// The total line and its spacer are added only when the sum is positive, and the
				// index grows by 2 only then.
				if(feeAmount > 0)
				{
					handler.AddPrintObject(new EmptyPrintObject(printMedia));
					handler.AddPrintObject(new DataPairPrintObject(handler.GetString("TOTAL2.Text") + ":", feeAmount.ToString(), 0, 20, 1, printMedia));
					courseClimbItemIndex += 2;
				}

				handler.AddPrintObject(new EndPrintObject(false, printMedia));
				courseClimbItemIndex += 1;
			}
		}

		/// <summary>
		/// Charges each team of the category once, at the late fee if its first member is late
		/// registered, and at the normal fee otherwise, including teams without members.
		/// </summary>
		private static void CalculateRelayFees(Category cat, IPrintHandler handler, Dictionary<string, int> fees, ref double totalFee)
		{
			// An empty club filter appears to mean no club restriction, since the club summary
			// uses the same call to list all teams.
			List<Team> teams = handler.Db.GetTeams(cat.Id, "");
			
			foreach(Team team in teams)
			{
				bool lateRegistered = false;
				List<Person> members = handler.Db.GetPersonsOfTeam(team.Id);
				if(members.Count > 0)
				{
					lateRegistered = members[0].LateRegistered;
				}

				// Each team adds one to the count for its amount's string key, and the amount
				// itself is added to the running total.
				if(lateRegistered)
				{
					if(fees.ContainsKey(cat.LateFeeAmount.ToString()))
					{
						fees[cat.LateFeeAmount.ToString()] = fees[cat.LateFeeAmount.ToString()] + 1;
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
					if(fees.ContainsKey(cat.FeeAmount.ToString()))
					{
						fees[cat.FeeAmount.ToString()] = fees[cat.FeeAmount.ToString()] + 1;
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
		/// Charges each entrant of the category at the late or normal fee for the given day, as
		/// decided by IsLateForDay.
		/// </summary>
		private static void CalculatePersonalFees(Category cat, IPrintHandler handler, bool allDays, int day, Dictionary<string, int> fees, ref double totalFee)
		{
			// The query filters by category id only, with no competition day condition. The
			// allDays flag is passed to GetPersonsBySql as it is.
			string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.PERSON_ID = p.ID", cat.Id);
			Person[] persons = handler.Db.GetPersonsBySql(sql, allDays);

			if(persons != null && persons.Length > 0)
			{
				foreach(Person person in persons)
				{
					if(person.IsLateForDay(day))
					{
						if(fees.ContainsKey(cat.LateFeeAmount.ToString()))
						{
							fees[cat.LateFeeAmount.ToString()] = fees[cat.LateFeeAmount.ToString()] + 1;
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
						if(fees.ContainsKey(cat.FeeAmount.ToString()))
						{
							fees[cat.FeeAmount.ToString()] = fees[cat.FeeAmount.ToString()] + 1;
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
		/// Prints the category table. All-days rows show entrant count and days. Single-day rows
		/// show one line per sub-category with lengths, control counts, start number, climb and
		/// prizes. Climb and prize titles are blanked when no row has a value.
		/// </summary>
		private static void PrintCategoryInfo(IPrintHandler handler, bool allDays, bool relay, List<CombinedCategory> cats, ref int courseClimbItemIndex, PrintMedias printMedia)
		{
			handler.AddPrintObject(new EmptyPrintObject());
			handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("CATEGORY_INFO.Text"), false, printMedia));
			handler.AddPrintObject(new EmptyPrintObject());
			courseClimbItemIndex += 3;
			// The header always has seven columns, and all-days rows fill only the first three.
			// The other header cells in all-days mode keep the climb and prize titles, but their
			// middle titles are empty.
			ColumnPrinter[] columns = new ColumnPrinter[]{	new ColumnPrinter(handler.GetString("CATEGORY.Text"), 0, 15, 1, StringAlignment.Near, printMedia),
															new ColumnPrinter(handler.GetString("COMPETITORS.Text"), 15, 32, 1, StringAlignment.Center, printMedia),
															null, null, null, null, null};
			if(relay)
			{
				columns[1] = new ColumnPrinter(handler.GetString("TEAMS.Text"), 15, 32, 1, StringAlignment.Center, printMedia);
			}

			if(allDays)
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
			courseClimbItemIndex += 1;
			bool climbAmountsFound = false;
			bool prizeAmountsFound = false;
			int dayCount = handler.Db.GetDayCount();

			foreach(CombinedCategory combinedCat in cats)
			{
				if(allDays)
				{
					// The all-days count spans every merged category id and does not depend on
					// relay mode.
					string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID IN ({0})", combinedCat.IdsForSql);
					int competitorCountAllDays = handler.Db.GetCountBySql(sql);
					

					columns = new ColumnPrinter[]{	new ColumnPrinter(combinedCat.Name, 0, 15, 1, StringAlignment.Near, printMedia),
														new ColumnPrinter(competitorCountAllDays.ToString(), 15, 32, 1, StringAlignment.Center, printMedia),
														new ColumnPrinter(combinedCat.GetDays(dayCount, true), 32, 47, 1, StringAlignment.Center, printMedia)};
					handler.AddPrintObject(new MultiColumnPrintObject(columns));
					courseClimbItemIndex += 1;
				}
				else
				{
					for(int i=0; i<combinedCat.SubCategories.Count; i++)
					{
						SubCategory subCategory = combinedCat.SubCategories.Values[i];

						string climbAmount = "";
						int climbMin = -1;
						int climbMax = -1;
						// Finds the minimum and maximum climb over the sub-category's courses,
						// with -1 meaning nothing seen yet. Courses of 120 and 150 give 120-150.
						// All courses at 80 give 80. All at 0, or no course found (both still -1),
						// give an empty cell.
						for(int j=0; j<subCategory.CourseIdList.Count; j++)
						{
							Course course = handler.Db.GetCourseByPrimaryKey((int)subCategory.CourseIdList[j]);
							if(course != null)
							{
								int climb = course.ClimbAmount;

								if(climb < climbMin || climbMin == -1)
								{
									climbMin = climb;
								}

								if(climb > climbMax)
								{
									climbMax = climb;
								}
							}
						}

						if(climbMin != climbMax)
						{
							climbAmount = climbMin.ToString() + "-" + climbMax.ToString();
						}
						else if(climbMin > 0)
						{
							climbAmount = climbMin.ToString();
						}

						if(climbAmount != "")
						{
							climbAmountsFound = true;
						}

						columns = new ColumnPrinter[]{	null,
														null,
														null,
														null,
														null,
														null,
														null};

						string catName = combinedCat.Name;
						// The count covers the whole category on the current day, or all of its
						// teams in relay mode. Named sub-categories replace it below with their
						// own count.
						string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}", combinedCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
						if(relay)
						{
							sql = string.Format("SELECT COUNT(*) FROM TEAM WHERE CATEGORY_ID = {0}", combinedCat.Id);
						}
						int competitorCount = handler.Db.GetCountBySql(sql);
						// An unnamed sub-category is the category itself and takes a single plain
						// row.
						if(subCategory.Name == "")
						{
							columns[0] = new ColumnPrinter(catName, 0, 15, 1, StringAlignment.Near, printMedia);
							columns[1] = new ColumnPrinter(competitorCount.ToString(), 15, 32, 1, StringAlignment.Center, printMedia);

							string prizeAmount = "";
							// A positive PrizeAmount is a fixed number of prizes. A negative one
							// is a percentage of entrants: 40 entrants at -25 gives 10 (25%).
							// Convert.ToInt32 rounds halves to even, so 30 entrants at 25% gives 8
							// and 26 gives 6.
							if(combinedCat.PrizeAmount > 0)
							{
								prizeAmount = combinedCat.PrizeAmount.ToString();
								prizeAmountsFound = true;
							}
							else if(combinedCat.PrizeAmount < 0)
							{
								int prizeCount = System.Convert.ToInt32(competitorCount * ((double)-combinedCat.PrizeAmount/(double)100));
								prizeAmount = string.Format("{0} ({1}%)", prizeCount, -combinedCat.PrizeAmount);
								prizeAmountsFound = true;
							}

							columns[4] = new ColumnPrinter(subCategory.StartNumber.ToString(), 64, 75, 1, StringAlignment.Center, printMedia);
							columns[5] = new ColumnPrinter(climbAmount, 75, 86, 1, StringAlignment.Center, printMedia);
							columns[6] = new ColumnPrinter(prizeAmount, 86, 100, 1, StringAlignment.Center, printMedia);
						}
						else
						{
							// Before the first named sub-category, a parent row gives the
							// category's total count and any fixed prize amount. Percentage prizes
							// are not shown on this row.
							if(i == 0)
							{
								ColumnPrinter[] parentColumns = new ColumnPrinter[]{	new ColumnPrinter(catName, 0, 15, 1, StringAlignment.Near, printMedia),
																						new ColumnPrinter(competitorCount.ToString(), 15, 32, 1, StringAlignment.Center, printMedia),
																						null,
																						null,
																						null, 
																						null, 
																						null};

								string prizeAmount = "";
								if(combinedCat.PrizeAmount > 0)
								{
									prizeAmount = combinedCat.PrizeAmount.ToString();
									prizeAmountsFound = true;
								}
								parentColumns[2] = new ColumnPrinter("", 32, 47, 1, StringAlignment.Center, printMedia);
								parentColumns[3] = new ColumnPrinter("", 47, 64, 1, StringAlignment.Center, printMedia);
								parentColumns[4] = new ColumnPrinter("", 64, 75, 1, StringAlignment.Center, printMedia);
								parentColumns[5] = new ColumnPrinter("", 75, 86, 1, StringAlignment.Center, printMedia);
								parentColumns[6] = new ColumnPrinter(prizeAmount, 86, 100, 1, StringAlignment.Center, printMedia);

								handler.AddPrintObject(new MultiColumnPrintObject(parentColumns));
								courseClimbItemIndex += 1;
							}

							// Each named sub-category row is indented and counts only its own
							// entrants on the current day. This count does not switch to teams in
							// relay mode.
							competitorCount = handler.Db.GetCountBySql(string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.SUBCATEGORYID = {0} AND pd.COMPETITION_ID = {1}", subCategory.Id, Database.CurrentCompetitionDay.CompetitionDay));
							catName = catName + "-" + subCategory.Name;
							columns[0] = new ColumnPrinter("  " + catName, 0, 15, 1, StringAlignment.Near, printMedia);
							columns[1] = new ColumnPrinter(competitorCount.ToString(), 15, 32, 1, StringAlignment.Center, printMedia);
							columns[4] = new ColumnPrinter(subCategory.StartNumber.ToString(), 64, 75, 1, StringAlignment.Center, printMedia);
							columns[5] = new ColumnPrinter(climbAmount, 75, 86, 1, StringAlignment.Center, printMedia);
							columns[6] = new ColumnPrinter("", 86, 100, 1, StringAlignment.Center, printMedia);
						}

						
						// Courses of the sub-category are joined with " ; ", for example 4.20 ;
						// 4.50 for lengths and 10 ; 12 for controls. Each control count is again
						// one less than the number of control points.
						Course[] courses = handler.Db.GetCoursesOfSubcategory(subCategory.Id);
						if(courses != null)
						{
							string lengths = "";
							string controlCounts = "";
							
							for(int j=0; j<courses.Length; j++)
							{
								Course course = courses[j];
								if(j != 0)
								{
									lengths += " ; ";
									controlCounts += " ; ";
								}
								lengths += string.Format("{0:0.00}", course.Length);
								controlCounts += (course.ControlPoints.Count-1);
							}

							columns[2] = new ColumnPrinter(lengths, 32, 47, 1, StringAlignment.Center, printMedia);
							columns[3] = new ColumnPrinter(controlCounts, 47, 64, 1, StringAlignment.Center, printMedia);
						}
						else
						{
							columns[2] = new ColumnPrinter("", 32, 47, 1, StringAlignment.Center, printMedia);
							columns[3] = new ColumnPrinter("", 47, 64, 1, StringAlignment.Center, printMedia);
						}

						handler.AddPrintObject(new MultiColumnPrintObject(columns));
						courseClimbItemIndex += 1;
					}
				}
			}

			// The column header is read back at fixed index 3, which is its position when counted
			// from the first spacer this method adds as 0. Climb is column 5 and prizes column 6,
			// and any exception is ignored.
			if(!climbAmountsFound || !prizeAmountsFound)
			{
				try
				{
					IPrintable printable = null;
					handler.GetPrintObject(ref printable, 3);
					if(printable != null)
					{
						ColumnPrinter column = null;
						if(!climbAmountsFound)
						{
							((MultiColumnPrintObject)printable).GetColumn(ref column, 5);
							if(column != null)
							{
								column.Text = "";
							}
						}

						if(!prizeAmountsFound)
						{
							((MultiColumnPrintObject)printable).GetColumn(ref column, 6);
							if(column != null)
							{
								column.Text = "";
							}
						}
					}
				}
				catch
				{

				}
			}

			// The end marker also counts toward the index that the next section continues from.
			handler.AddPrintObject(new EndPrintObject(false, printMedia));
			courseClimbItemIndex += 1;
		}
	}
}
