/*
 * Writes a split-time report for a set of categories to a text or HTML file through an
 * IPrintHandler, with the layout built as fixed-width lines. PrintSplitTimes writes a page header
 * and, for HTML, anchor links. It may then rebuild the category list through
 * PrepareCatsToPrintForMtbEnduroSplits, which merges member categories into one general category.
 * For each course of each category it prints a column header and then one or two lines per person.
 * The output file is deleted first and is deleted again if any step throws, so a failed run leaves
 * no partial report.
 */
namespace ObriRio.PrintingEngine
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using System.Linq;
	using ObriRio.DataAccessLayer;
	using ObriRio.CommunicationClasses;
	using ObriRio.UtilityClasses;
    internal class SplitTimesPrinter
	{
	    /// <summary>
	    /// Returns 0 when the report is written and rethrows any exception after closing and
	    /// deleting the file. bestCount greater than zero limits each course to that many places,
	    /// while ties at the last place are still printed. Passing
	    /// categoryNamesWhichAreToBePrintedIndividually switches to combined mode, which adds a
	    /// category column and skips the HTML link list.
	    /// </summary>
	    public static int PrintSplitTimes(
			CategoryPrints[] catsToPrint,
			Competition competition,
			int bestCount,
			bool printAll,
			bool firstNameFirst,
			bool longClubNames,
			string filePath,
			bool requireNewPage,
			bool includeDns,
			bool includeOutsidersInResults,
			bool colors,
			bool controlCodes,
			bool cumulativeTimes,
			IPrintHandler handler,
            IEnumerable<string> categoryNamesWhichBelongToGeneralClass = null,
            string generalCategoryName = "",
            IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually = null)
		{
			// The stream below opens in Append mode, so the old file is removed first to make each
			// run start empty. A missing or locked file is ignored here.
			try
			{
				File.Delete(filePath);
			}
			catch {}
			FileStream outputFileStream = null;
			StreamWriter outputFile = null;
			try
			{
				// An empty path leaves outputFile null, and the handler receives that null on
				// every PrintToFile call.
				if(filePath != "")
				{
					outputFileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					outputFile = new StreamWriter(outputFileStream, Encoding.Default);
				}
			
				if(handler.PrintMedia == PrintMedias.EHtml)
				{
					PrintHandler.PrintHtmlFileStart(outputFile,
                        handler.GetString("SPLIT_TIMES.Text"));
				}
			    var header = PrintHandler.FormatPrintHeader(competition);
			    var now = DateTime.Now;
                var klo = string.Format(handler.GetString("KLO.Text"), now.ToLongTimeString());

				if(handler.PrintMedia == PrintMedias.EHtml)
				{
					handler.PrintToFile(outputFile, "\r\n<h2>" + header + "</h2>\r\n");
				}
				else
				{
					// Plain output shows the clock time next to the header. colors is cleared
					// because the highlight markup is HTML spans.
					handler.PrintToFile(outputFile, header + "  " + klo);
					colors = false;
				}
				handler.PrintToFile(outputFile, "");
				bool printCombinedResult = categoryNamesWhichAreToBePrintedIndividually != null;

                int catNumber = 1;
				// Anchors are numbered only for categories with at least one person. The main loop
				// skips the same categories and counts catNumber the same way, so each link
				// matches its h3 id. The list is built before the category rebuild, which leaves
				// the array unchanged when not in combined mode.
				if(handler.PrintMedia == PrintMedias.EHtml
                    && catsToPrint.Length > 1
                    && !printCombinedResult)
				{
					var links = "";
					foreach (var catPrint in catsToPrint)
					{
                        if (catPrint.TotalCount >= 1)
                        {
                            links += " <a href=\"#" + catNumber + "\">" + catPrint.Name + "</a> ";
                            ++catNumber;
                        }
					}
					handler.PrintToFile(outputFile, links);
				}
				catNumber = 1;
				if(handler.PrintMedia == PrintMedias.EHtml)
				{
					handler.PrintToFile(outputFile, "\r\n<blockquote>");
				}


				Dictionary<int, string> categoryNamesById;
			    // In combined mode this replaces the array with the general category followed by
			    // the listed individual ones. It also fills categoryNamesById, which the person
			    // rows use for their category column.
			    catsToPrint = PrepareCatsToPrintForMtbEnduroSplits(
				    catsToPrint, categoryNamesWhichBelongToGeneralClass, generalCategoryName, 
                    categoryNamesWhichAreToBePrintedIndividually, out categoryNamesById);


                string categoryName;
                bool hasMultipleCourses;
				foreach(CategoryPrints cpn in catsToPrint)
				{
					if(cpn.TotalCount < 1)
					{
						continue;
					}
					categoryName = cpn.Name;
					hasMultipleCourses = cpn.HasMultipleCourses();

					// Only a single-course category gets the length suffix. For example, Length
					// 5.3 and Climb 120 give "Name   5.30 <km text> , 120 <m text>", and Climb 0
					// with a positive Length drops the climb part.
					if(!hasMultipleCourses) // needed when category name contains length and climb info, i.e. 50 km or 50 km  123 m
					{
						if(cpn.Climb > 0)
						{
							categoryName = categoryName + "   " + string.Format("{0:0.00}", cpn.Length) + " " + handler.GetString("KILOMETER.Text") + " , " + cpn.Climb + " " + handler.GetString("METER.Text");
						}
						else if(cpn.Length > 0)
						{
							categoryName = categoryName + "   " + string.Format("{0:0.00}", cpn.Length) + " " + handler.GetString("KILOMETER.Text");
						}
					}
					if(handler.PrintMedia == PrintMedias.EHtml)
					{
						handler.PrintToFile(outputFile, "<h3 id=\"" + catNumber + "\">" + categoryName + "</h3>\r\n");
					}
					else
					{
						handler.PrintToFile(outputFile, categoryName);
					}
					// The counter advances before the null-course check so that the numbering
					// stays in step with the anchor links.
					++catNumber;

					var courseIds = cpn.GetCourseIds();
					if(courseIds == null)
					{
						handler.PrintToFile(outputFile, "");
						continue;
					}
					bool usePrintCount = false;
					// Counting is used unless everything is requested with no best-count limit.
					// The same flag is passed both to PrepareSplitTimes and to the person query
					// below.
					if(!printAll || bestCount > 0)
					{
						usePrintCount = true;
					}
					
					// This is called once per category before any of its course data, punches or
					// splits are read below.
					cpn.PrepareSplitTimes(usePrintCount, bestCount, includeOutsidersInResults);	


					int maxControlCount = cpn.GetMaxControlpointsNumber();
					if(handler.PrintMedia == PrintMedias.EHtml)
					{
						handler.PrintToFile(outputFile, "\r\n<pre>");
					}
					foreach(int courseId in courseIds)
					{
						// print header
						string headerText = "";
						CourseData cd = cpn.GetCourseData(courseId);
						// The blank prefix is as wide as the position, name and club columns of a
						// person row: 6+2+30+1+9 = 48 characters, or 69 with 30-character club
						// names.
						headerText = string.Format("{0,6}  {1,30} {2,9}",
							"",
							"",
							"");
						if(longClubNames)
							headerText = string.Format("{0,6}  {1,30} {2,30}",
								"",
								"",
								"");
						string resultTextHeader = headerText;

						// With several courses, the position column is 9 wide and the course line
						// fills the same width. 25+1+9+1+5+1+9 = 51, or 72 with long club names,
						// and the control-code prefix is padded to match.
						if(hasMultipleCourses)
						{
							if(cd.Climb > 0)
							{
								headerText = string.Format( "{0,-25} {1,-9} {2,-5} {3,9}",
									handler.GetString("COURSE2.Text")+" " + cd.Name,
									string.Format( "{0:0.00}", cd.Length)+" "+handler.GetString("KILOMETER.Text"),
									cd.Climb + " "+handler.GetString("METER.Text"),
									"");
								resultTextHeader = string.Format( "{0,51}", "");
								if(longClubNames)
								{
									headerText = string.Format( "{0,-25} {1,-9} {2,-5} {3,30}",
										handler.GetString("COURSE2.Text")+" " + cd.Name,
										string.Format( "{0:0.00}", cd.Length)+" "+handler.GetString("KILOMETER.Text"),
										cd.Climb + " "+handler.GetString("METER.Text"),
										"");
									resultTextHeader = string.Format( "{0,72}", "");
								}
							}
							else
							{
								headerText = string.Format( "{0,-25} {1,-9} {2,-5} {3,9}",
									handler.GetString("COURSE2.Text")+" " + cd.Name,
									string.Format( "{0:0.00}", cd.Length)+" "+handler.GetString("KILOMETER.Text"),
									"",
									"");
								resultTextHeader = string.Format( "{0,51}", "");
								if(longClubNames)
								{
									headerText = string.Format( "{0,-25} {1,-9} {2,-5} {3,30}",
										handler.GetString("COURSE2.Text")+" " + cd.Name,
										string.Format( "{0:0.00}", cd.Length)+" "+handler.GetString("KILOMETER.Text"),
										"",
										"");
									resultTextHeader = string.Format( "{0,72}", "");
								}
							}
						} // end if combined course
						// This adds the same 12-character gap that each person row gets for its
						// category-name column.
						if (printCombinedResult)
						{
						    headerText += string.Format(" {0,9}  ", "");
						    resultTextHeader += string.Format(" {0,9}  ", "");
						}

						// lastIndex ends as the number of control columns actually printed. A
						// punch that is present but not meaningful removes a column and does not
						// advance controlNumber, so the visible controls stay numbered 1, 2, 3…
						// without gaps.
						int lastIndex = maxControlCount;
						int controlNumber = 1;
						for(int j = 1; j <= maxControlCount; j++)
						{
							PunchData pd = cpn.GetPunchData(courseId, j);
                            if (pd != null && !pd.IsMeaningful)
                            {
                                lastIndex--;
                                continue;
                            }
							// When a course has no punch at this index, its column is padded blank
							// so that columns stay aligned with courses that have more controls.
							if(pd == null)
							{
								headerText += string.Format(" {0,13}", "");
								resultTextHeader += string.Format("  {0,13}", "");
							}
							else
							{
								if(pd.Length > 0)
								{
									headerText += string.Format(" {0,13}", controlNumber+". (" + System.Convert.ToInt32(pd.Length) + " "+handler.GetString("METER.Text")+")");
								}
								else
								{
									headerText += string.Format(" {0,9}{1,4}", controlNumber+".", "");
								}
								resultTextHeader += string.Format(" {0,10}{1,3}", "[" + pd.ControlCode + "]", "");
							}
							++controlNumber;
						}
						// The pace column "(min/km)" is only announced when the course has a
						// length, matching the extra field added to each checked row further down.
						if(cd.Length > 0)
						{
							headerText += string.Format(" {0,12}  (min/km)", handler.GetString("RESULT.Text"));
						}
						else
						{
							headerText += string.Format(" {0,12}", handler.GetString("RESULT.Text"));
						}
						if(hasMultipleCourses)
						{
							handler.PrintToFile(outputFile, "");
						}
						
						handler.PrintToFile(outputFile, headerText);
						if(controlCodes)
						{
							handler.PrintToFile(outputFile, resultTextHeader);
						}
						// end print header


						// print data:
						List<Person> allPersons = cpn.GetSplitPersonsWithCourseIdSorted(courseId, usePrintCount, includeDns, includeOutsidersInResults);

						int layoutPos = 1;
						int leaderTime = -1;
						for(int i = 0; i < allPersons.Count; i++)
						{
							Person p = allPersons[i];
							// Once the limit is passed, printing stops at the first change of
							// result time, so ties at the cut-off are kept. For example, with
							// bestCount 3 and times 100, 110, 120, 120, 130, the fourth row (120)
							// is printed and the fifth one stops the loop. The i == 0 test keeps
							// the index from going negative.
							if(bestCount > 0 && layoutPos > bestCount && (i == 0 || allPersons[i-1].ResultTime != p.ResultTime))
								break;
							string resultText = "";
							string resultTextC = "";
							// leaderTime holds the time of the last person given a place, so an
							// equal time leaves the place blank. Unchecked persons also get a
							// blank place. layoutPos still grows for every row, so times 100, 100,
							// 110 print "1.", blank and "3.".
							if(p.ResultTime == leaderTime || p.CheckingStatus != (int) CheckingStatus.Checked)
							{
								resultText = string.Format("{0,6}", "");
								if(hasMultipleCourses)
								{
									resultText = string.Format("{0,9}", "");
								}
							}
							else
							{
								// An outsider who is not ranked shows the position they would have
								// had in brackets, or nothing when that position is not positive.
								// Their time still becomes leaderTime.
								if(p.Outsider > 0 && !includeOutsidersInResults)
								{
									int pos = cpn.GetWouldHaveBeenPositionForOutsider(p);
									if(pos > 0)
									{
										resultText = string.Format("{0,6}", "(" + pos + ".)");
									}
									else
									{
										resultText = string.Format("{0,6}", "");
									}
								}
								else
								{
									resultText = string.Format("{0,6}", layoutPos+".");
								}
								if(hasMultipleCourses)
								{
									if(p.Outsider > 0 && !includeOutsidersInResults)
									{
										int pos = cpn.GetWouldHaveBeenPositionForOutsider(p);
										if(pos > 0)
										{
											resultText = string.Format("{0,9}", "(" + pos + ".)");
										}
										else
										{
											resultText = string.Format("{0,9}", "");
										}
									}
									else
									{
										resultText = string.Format("{0,9}", layoutPos+".");
									}
								}
								leaderTime = p.ResultTime;
							}
							++layoutPos;

							string name = p.Name;
							if(firstNameFirst)
							{
								name = ObriRio.UtilityClasses.Utilities.FirstNameFirst(p.Name);
							}
							// resultTextC is the second line used in cumulative mode. Its name and
							// club fields are blank, with the same widths as resultText.
							resultTextC = string.Format("{0,6}", "");
							if(hasMultipleCourses)
							{
								resultTextC = string.Format("{0,9}", "");
							}
							if(name.Length > 30)
							{
								resultText += string.Format("  {0,-30}", name.Substring(0, 30));
							}
							else
							{
								resultText += string.Format("  {0,-30}", name);
							}
							resultTextC += string.Format("  {0,30}", "");
							if(longClubNames)
							{
                                // For relays the team name fills the club column, using the same
                                // 30 or 9 character width.
                                if (cpn.IsRelay)
                                {
                                    resultText += string.Format(" {0,-30}", cpn.GetTeamName(p));
                                }
                                else
                                {
                                    resultText += string.Format(" {0,-30}",
                                        handler.GetLongClubName(p.Club, longClubNames, 30));
                                }
								resultTextC += string.Format(" {0,30}", "");
							}
							else
							{
                                if (cpn.IsRelay)
                                {
									resultText += string.Format(" {0,-9}", cpn.GetTeamName(p));
								}
								else
								{
									resultText += string.Format(" {0,-9}",
										handler.GetLongClubName(p.Club, longClubNames, 9));
								}
								
                                resultTextC += string.Format(" {0,9}", "");
							}
							if(printCombinedResult)
							{
                                // The category column shows the name recorded for the person's
                                // CategoryId during the rebuild, or stays blank when that id is
                                // not in the map.
                                resultText += string.Format(" {0,9}  ",
                                    categoryNamesById.ContainsKey(p.CategoryId) ? categoryNamesById[p.CategoryId] : "");
							    resultTextC += string.Format(" {0,9}  ", "");
							}

							// Without cumulative mode only resultTextC is printed, so it takes a
							// copy of the full prefix. Its cells are then built from statuses and
							// cummulatedStatuses, while the times arrays fill resultText, which is
							// printed only in cumulative mode.
							if(!cumulativeTimes)
							{
								resultTextC = resultText;
							}

						    int[] times;
							int[] statuses;
						    int[] cummulatedTimes;
						    int[] cummulatedStatuses;
                            if (cpn.GetSplits(p, out times, out statuses, out cummulatedTimes, out cummulatedStatuses))
							{
								// Only the first lastIndex entries are read, one cell per printed
								// header column. Each cell is "n-time", where n comes from times
								// and time from cummulatedTimes. When n is below 1, it shows
								// "0-time", or stays blank if the time is below 1 too.
								for(int j = 1; j <= lastIndex; j++)
								{
									if(times[j-1] < 1)
									{
										if(cummulatedTimes[j-1] < 1)
										{
											resultText += string.Format(" {0,12} ", "");
										}
										else
										{
											string time = "0-" + Utilities.GetTime(cummulatedTimes[j-1], (int) handler.TimingAccuracy, false);
											resultText += string.Format(" {0,12} ", time);
										}
									}
									else
									{
										// In colour output, values 1, 2 and 3 of the leading
										// number wrap the cell in a green, gold or yellow span,
										// which is closed right after the cell.
										if(times[j-1] == 1)
										{
											if(colors)
											{
												resultText += "<span style=\"background:#AFFFAF;\">";
											}
										}
										if(times[j-1] == 2)
										{
											if(colors)
											{
												resultText += "<span style=\"background:#FFD700;\">";
											}
										}
										if(times[j-1] == 3)
										{
											if(colors)
											{
												resultText += "<span style=\"background:#FFFA00;\">";
											}
										}
										string time = times[j-1] + "-" + Utilities.GetTime(cummulatedTimes[j-1], (int) handler.TimingAccuracy, false);
										resultText += string.Format(" {0,12} ", time);
										if(times[j-1] == 1 || times[j-1] == 2 || times[j-1] == 3)
										{
											if(colors)
											{
												resultText += "</span>";
											}
										}
									}
									// The second line is filled the same way from statuses and
									// cummulatedStatuses, using the same zero and highlight rules.
									if(statuses[j-1] < 1)
									{
										if(cummulatedStatuses[j-1] < 1)
										{
											resultTextC += string.Format(" {0,12} ", "");
										}
										else
										{
											string time = "0-" + Utilities.GetTime(cummulatedStatuses[j-1], (int) handler.TimingAccuracy, false);
											resultTextC += string.Format(" {0,12} ", time);
										}
									}
									else
									{
										if(statuses[j-1] == 1)
										{
											if(colors)
											{
												resultTextC += "<span style=\"background:#AFFFAF;\">";
											}
										}
										if(statuses[j-1] == 2)
										{
											if(colors)
											{
												resultTextC += "<span style=\"background:#FFD700;\">";
											}
										}
										if(statuses[j-1] == 3)
										{
											if(colors)
											{
												resultTextC += "<span style=\"background:#FFFA00;\">";
											}
										}
										string time = statuses[j-1] + "-" + Utilities.GetTime(cummulatedStatuses[j-1], (int) handler.TimingAccuracy, false);
										resultTextC += string.Format(" {0,12} ", time);
										if(statuses[j-1] == 1 || statuses[j-1] == 2 || statuses[j-1] == 3)
										{
											if(colors)
											{
												resultTextC += "</span>";
											}
										}
									}
								}
							}
							else
							{
								// When no splits are returned, the row is padded with
								// maxControlCount blank cells.
								for(int j = 1; j <= maxControlCount; j++)
								{
									resultText += string.Format(" {0,12} ", "");
									resultTextC += string.Format(" {0,12} ", "");
								}
							}
							if(p.CheckingStatus == (int) CheckingStatus.Checked)
							{
								string time = Utilities.GetTime(p.ResultTime, (int) handler.TimingAccuracy, false);
								if(cd.Length > 0)
								{
									// The pace is the converted result taken as minutes and
									// divided by the course length. That number is turned into a
									// TimeSpan of minutes and formatted as a time.
									int ttime = CalculationManager.CalculationsHandler.ConvertTime(p.ResultTime, handler.TimingAccuracy, Competition.TimingAccuracy.Thousand);
									double secPerKm = (double) TimeSpan.FromSeconds(ttime).TotalMinutes / cd.Length;
									TimeSpan span = TimeSpan.FromMinutes(secPerKm);
									string minPerKm = Utilities.GetTimeFromTimeSpan(span, false);
									resultText += string.Format(" {0,12} {1,8}   {2}", time, minPerKm, name);
									if(!cumulativeTimes)
									{
										resultTextC += string.Format(" {0,12} {1,8}   {2}", time, minPerKm, name);
									}
								}
								else
								{
									resultText += string.Format(" {0,12}  {1}", time, name);
									if(!cumulativeTimes)
									{
										resultTextC += string.Format(" {0,12}  {1}", time, name);
									}
								}
							}
							else
							{
								// A person who is not checked shows the handler's status text in
								// the result column, with the pace column left empty.
								string pstatus = handler.GetPersonStatusText(p);
								if(cd.Length > 0)
								{
									resultText += string.Format(" {0,12} {1,8}   {2}", pstatus, "", name);
									if(!cumulativeTimes)
									{
										resultTextC += string.Format(" {0,12} {1,8}   {2}", pstatus, "", name);
									}
								}
								else
								{
									resultText += string.Format(" {0,12}  {1}", pstatus, name);
									if(!cumulativeTimes)
									{
										resultTextC += string.Format(" {0,12}  {1}", pstatus, name);
									}
								}
							}
							if(cumulativeTimes)
							{
								resultTextC += string.Format(" {0,12} ", "");
							}

                            // A blank line goes before each person. In colour mode with cumulative
                            // times, the grey span opens on the first line and closes at the end
                            // of the second, so both lines share one background.
                            handler.PrintToFile(outputFile, "");
							if(colors)
							{
								if(cumulativeTimes)
								{
									handler.PrintToFile(outputFile, "<span style=\"background:#f4f4f4;\">" +
										resultText);
									handler.PrintToFile(outputFile, resultTextC + "</span>");
								}
								else
								{
									handler.PrintToFile(outputFile, "<span style=\"background:#f4f4f4;\">" +
										resultTextC + "</span>");
								}
							}
							else
							{
								if(cumulativeTimes)
								{
									handler.PrintToFile(outputFile, resultText);
								}
								handler.PrintToFile(outputFile, resultTextC);
							}
						}
						// end print data
					} // end foreach courseId

					if(handler.PrintMedia == PrintMedias.EHtml)
					{
						handler.PrintToFile(outputFile, "</pre>\r\n");
					}
					handler.PrintToFile(outputFile, "");
				} // end foreach cpn
				
				// The blockquote and HTML end are only written when there is a file path. The
				// writer is closed before its stream.
				if(filePath != "")
				{
					if(handler.PrintMedia == PrintMedias.EHtml)
					{
						handler.PrintToFile(outputFile, "</blockquote>\r\n");
						PrintHandler.PrintHtmlFileEnd(outputFile);
					}
					try
					{
						outputFile.Close();
						outputFileStream.Close();
					}
					catch {}
				}
			}
			catch
			{
				// On any failure, both writers are closed, ignoring errors because either may
				// still be null, and the partial file is deleted before the exception is rethrown.
				if(filePath != "")
				{
					try
					{
						outputFile.Close();
						outputFileStream.Close();
					}
					catch {}
					try
					{
						File.Delete(filePath);
					}
					catch {}
				}
				throw;
			}
			return 0;
		}

        /// <summary>
        /// Returns the input array unchanged, with an empty map, when no individual list is given
        /// or no category has the general name, compared ignoring case. Otherwise the result is the
        /// general category followed by each individually named category that is found, in list
        /// order. Member categories are only merged into the general one and are not printed on
        /// their own. The general object is modified in place.
        /// </summary>
        private static CategoryPrints[] PrepareCatsToPrintForMtbEnduroSplits(
            CategoryPrints[] catsToPrint, 
            IEnumerable<string> categoryNamesWhichBelongToGeneralClass, 
            string generalCategoryName,
            IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually,
            out Dictionary<int, string> categoryNamesById)
        {
            categoryNamesById = new Dictionary<int, string>();
            if (categoryNamesWhichAreToBePrintedIndividually == null)
            {
                return catsToPrint;
            }

            var generalCat = catsToPrint
                .Where(cp => cp.Name.Equals(generalCategoryName, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
            if (generalCat == null)
            {
                return catsToPrint;
            }
            var results = new List<CategoryPrints>();
            results.Add(generalCat);
            categoryNamesById.Add(generalCat.CategoryId, generalCat.Name);

            var catsToAdd = catsToPrint.Where(cat => 
                categoryNamesWhichBelongToGeneralClass.Any(name => name.Equals(cat.Name, StringComparison.OrdinalIgnoreCase)
                    && !name.Equals(generalCategoryName, StringComparison.OrdinalIgnoreCase)));

            foreach (var cat in catsToAdd)
            {
                // Only persons whose status is not Registered are moved into the general category,
                // together with the member category's results.
                generalCat.AddRange(cat.GetAll().Where(p => p.CheckingStatus != (int) CheckingStatus.Registered),
                    cat.Results);
            }

            foreach (var catName in categoryNamesWhichAreToBePrintedIndividually)
            {
                // Individual names are matched with invariant-culture case-insensitive comparison,
                // while the general name uses ordinal comparison. A name that is not found is
                // skipped.
                var cat = catsToPrint.FirstOrDefault(cp => cp.Name.Equals(catName, StringComparison.InvariantCultureIgnoreCase));
                if (cat == null)
                {
                    continue;
                }
                results.Add(cat);
                // Dictionary.Add throws on a repeated CategoryId. Listing the same category twice,
                // or naming the general category in the individual list, makes the whole print
                // fail.
                categoryNamesById.Add(cat.CategoryId, cat.Name);
            }
            return results.ToArray();
        }
    }
}
