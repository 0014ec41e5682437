/*
 * Builds category result listings from CategoryPrints groups and sends them both to a print
 * handler as print objects and, through the same handler, to an optional text or HTML file.
 * PrintResults opens the file, adds a page header, and optionally merges all categories into one
 * or writes an HTML link index. For each category it then adds a heading, one status line, and the
 * person lists chosen by bestCount, areaResults or the print mode. The DoResultsPrint overloads
 * all forward to the last one, which turns each person into an 11-column row for the printer and a
 * padded text line for the file. The caller must configure the handler's media, layouts, language
 * and timing accuracy beforehand, because every row reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Text;

using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;
using ObriRio.CalculationManager.Individual;
using ObriRio.GoldenCompass;

namespace ObriRio.PrintingEngine
{
    class ResultsPrinter
    {
        /// <summary>
        /// Returns 0 on every normal exit, including an empty combined set; errors are rethrown
        /// after the partial file is removed. fileOutput collects the plain text that the handler
        /// returned for some of the lines written, so callers can reuse it without reading the file
        /// back.
        /// </summary>
        public static int PrintResults(ObriRio.CommunicationClasses.CategoryPrints[] catsToPrint, ObriRio.DataAccessLayer.Competition competition,
            int bestCount, int print, bool summary, string filePath, string title, bool awardedOnly, bool requireNewPage,
            bool firstNameFirst, bool longClubNames, string layoutNameStart, bool includeDns, bool showReadyForAwards, out string fileOutput,
            bool areaResults, bool onlyOutsiders, bool includeOutsidersInResults, string outsidersText, ObriRio.DataAccessLayer.Person highlightPerson, bool noStatusLine,
            bool excludeOutsidersCompletely, bool timeToHtmlPrint, bool combined, IPrintHandler handler)
        {
            // The out parameter must be assigned before any return, including the early return
            // when combining yields nothing.
            fileOutput = "";

            // remove old file just in case
            try { System.IO.File.Delete(filePath); }
            catch { }

            // Both stay null when no file path is given, so every later write passes a null writer
            // to the handler in that case.
            System.IO.FileStream fs = null;
            System.IO.StreamWriter sw = null;

            try
            {
                if (filePath != "")
                {
                    // The file is opened in Append mode, which is why the delete just above
                    // matters: without it a rerun would add to the previous listing instead of
                    // replacing it.
                    fs = new System.IO.FileStream(filePath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                    sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);
                }

                // The HTML document start must be written before anything else so that the
                // heading, links and pre blocks land inside it.
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    PrintHandler.PrintHtmlFileStart(sw, title);
                }

                // this gives all categories former glory in one single class
                ObriRio.CommunicationClasses.CategoryPrints combCat;
                // In combined mode the input array is replaced by a one-element array, so the link
                // index below is skipped (Length is 1) and exactly one category heading is
                // produced.
                if (combined)
                {
                    combCat = ObriRio.CommunicationClasses.CategoryPrints.Combine(catsToPrint);
                    if (combCat == null) { return 0; }
                    catsToPrint = new ObriRio.CommunicationClasses.CategoryPrints[1];
                    catsToPrint[0] = combCat;
                }


                // prints header to page
                PrintElement element = new PrintElement(null);
                // The page header holds the competition header text and a right-aligned clock
                // line; the numbers passed to AddText are the positions the PrintElement uses for
                // each piece.
                string str = PrintHandler.FormatPrintHeader(competition);
                element.AddText(str, 0, 70);
                string time = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                element.AddText(time, StringAlignment.Far, 70, 100);
                handler.SetHeader(element);

                // Only the time of day is kept, truncated to whole seconds; it is combined with
                // competition.StartTime when deciding open runners, best possible times and
                // readiness for awards.
                DateTime startDatetime = DateTime.Now;
                TimeSpan startTimespan = new TimeSpan(startDatetime.Hour, startDatetime.Minute, startDatetime.Second);


                // prints header to file if desired
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    // The HTML file heading repeats the same header string and optionally the
                    // print time; both are HTML-encoded because competition names may contain
                    // markup characters.
                    if (timeToHtmlPrint) { handler.PrintToFile(sw, "\r\n<h2>" + System.Net.WebUtility.HtmlEncode(str + " " + time) + "</h2>\r\n"); }
                    else { handler.PrintToFile(sw, "\r\n<h2>" + System.Net.WebUtility.HtmlEncode(str) + "</h2>\r\n"); }
                }

                Dictionary<string, List<string>> areasAndTheirClubs = null;
                // Area data is loaded only when area results are requested and a license database
                // exists; otherwise the dictionary stays null and the area branch prints no rows.
                if (areaResults)
                {
                    if (handler.LicenseDb != null)
                    {
                        areasAndTheirClubs = handler.LicenseDb.GetAllAreas();
                    }
                }

                // Numbers anchors for the link index; the loop below resets it and assigns the
                // same numbers as h3 ids.
                int lineRunner = 1;

                // The link index is written only for HTML output with more than one category,
                // since a single category needs no navigation.
                if (handler.PrintMedia == PrintMedias.EHtml && catsToPrint.Length > 1)
                {
                    string result = "";
                    foreach (ObriRio.CommunicationClasses.CategoryPrints catPrint in catsToPrint)
                    {
                        // Empty categories get no link, just as the main loop skips them.
                        if (catPrint.TotalCount < 1) { continue; }

                        // give links only to categories that will be printed
                        if (bestCount > 0 || print < 0
                            || ((print != 0 || catPrint.Open.Count > 0)
                            && (print != 2 || catPrint.Disqualified.Count > 0)
                            && (print != 3 || catPrint.DnfCount > 0)
                            && (print != 5 || catPrint.DnsCount > 0)))
                        {
                            // Each link points to "#n"; anchor n should match the id given to the
                            // n-th printed category heading, which holds while this filter and the
                            // skip test in the main loop select the same categories.
                            result += " <a href=\"#" + lineRunner.ToString() + "\">" + System.Net.WebUtility.HtmlEncode(catPrint.Name) + "</a> ";
                            lineRunner++;
                        }
                    }

                    handler.PrintToFile(sw, result);
                }


                // Restarted so that heading ids count from 1 in the same order as the links.
                lineRunner = 1;

                foreach (ObriRio.CommunicationClasses.CategoryPrints catPrint in catsToPrint)
                {
                    HeaderPrintObject hpo = null;
                    int linesPrinted = 0;

                    // A category with no persons at all produces no heading or status lines.
                    if (catPrint.TotalCount < 1) { continue; }

                    // With no best-count limit and a specific mode, a category is skipped when the
                    // list for that mode is empty, for example print == 3 with DnfCount 0; print
                    // values 1 and 4 and negative values never skip here.
                    if (bestCount <= 0 && print > -1 &&
                        ((catPrint.OpenCount < 1 && print == 0)
                        || (catPrint.DisqualifiedCount < 1 && print == 2)
                        || (catPrint.DnfCount < 1 && print == 3)
                        || (catPrint.DnsCount < 1 && print == 5)))
                    {
                        continue;
                    }

                    // Sorting happens before any list is read, so each list passed to
                    // DoResultsPrint is already in print order; the second argument depends on
                    // whether outsiders are to be ranked with the others.
                    catPrint.SortLists(false, !includeOutsidersInResults);

                    Dictionary<int, Result> dayResult = null;
                    // Day results are prepared only for these two layout families, and only the
                    // print < 0 branch passes them on, adding day position, day time and gap
                    // columns to the OK, DNF and disqualified rows.
                    if (layoutNameStart == "ECombinedPlusFinalResults" || layoutNameStart == "ECombinedPlusFinalResultsSimple")
                    {
                        dayResult = catPrint.PrepareDayResults(Database.CurrentCompetitionDay, !includeOutsidersInResults);
                    }

                    // An empty object before each category separates it from the previous one on
                    // the page.
                    handler.AddPrintObject(new EmptyPrintObject());
                    fileOutput += handler.PrintToFile(sw, "");

                    // Heading text is the category name plus its length formatted with two
                    // decimals and the localized kilometre unit, for example "H21   12.50 km" if
                    // the resource adds that unit.
                    string categoryPrintString = string.Format("{0}   {1:0.00} " + handler.GetString("KILOMETER.Text"),
                        catPrint.Name,
                        catPrint.Length);
                    // When the length converts to an integer below 1, for example 0.3, the heading
                    // drops the distance and shows only the name.
                    if (Convert.ToInt32(catPrint.Length) < 1) { categoryPrintString = catPrint.Name; }


                    if (handler.PrintMedia == PrintMedias.EHtml)
                    {
                        // The id uses the current counter so it matches the n-th link of the
                        // index; the pre block opened below keeps the padded columns aligned in
                        // the browser.
                        handler.PrintToFile(sw, "<h3 id=\"" + lineRunner.ToString() + "\">" + System.Net.WebUtility.HtmlEncode(categoryPrintString) + "</h3>\r\n");
                        lineRunner++;
                        handler.PrintToFile(sw, "\r\n<pre>");
                    }
                    else
                    {
                        // Counted for non-HTML output too, so that the check below can find the
                        // first printed category in both media.
                        lineRunner++;
                        fileOutput += handler.PrintToFile(sw, categoryPrintString);
                    }

                    // lineRunner equals 2 only for the first printed category; that heading never
                    // forces a new page, so the listing does not start with a blank page, while
                    // later headings follow requireNewPage.
                    if (lineRunner == 2)
                    {
                        // hpo is kept for the whole category: each object added after it is
                        // reported to it through IncreaseSamePageCount, and the row count is added
                        // at the end.
                        hpo = new HeaderPrintObject(categoryPrintString, false, handler.PrintMedia, false);
                        handler.AddPrintObject(hpo);
                    }
                    else
                    {
                        hpo = new HeaderPrintObject(categoryPrintString, false, handler.PrintMedia, requireNewPage);
                        handler.AddPrintObject(hpo);
                    }

                    // Precedence groups this as summary, or (all finished and no temporary
                    // person), or onlyOutsiders; in those cases the status line gives started, DNF
                    // and disqualified counts instead of open runners.
                    if (summary || (catPrint.FinishedCount == catPrint.TotalCount && (!catPrint.HasTempPerson()) || onlyOutsiders))
                    {
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        hpo.IncreaseSamePageCount();

                        // starter dnf disq
                        string startedDnfDisqString = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"),
                            catPrint.StartedCount,
                            catPrint.DnfCount,
                            catPrint.DisqualifiedCount);

                        // The counts are recomputed from the outsider-only or non-outsider
                        // subsets, so the status line agrees with the list that follows.
                        if (onlyOutsiders)
                        {
                            startedDnfDisqString = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"),
                            catPrint.OutsidersStartedCount(),
                            catPrint.OutsidersDnfCount(),
                            catPrint.OutsidersDisqCount());
                        }
                        else if (excludeOutsidersCompletely)
                        {
                            startedDnfDisqString = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"),
                            catPrint.NonOutsidersStartedCount(),
                            catPrint.NonOutsidersDnfCount(),
                            catPrint.NonOutsidersDisqCount());
                        }

                        fileOutput += handler.PrintToFile(sw, startedDnfDisqString);
                        // The same text is added to the printer as a header-style object; here and
                        // below the file line and the print object are produced together so both
                        // outputs stay in step.
                        handler.AddPrintObject(new HeaderPrintObject(startedDnfDisqString, false, 5, 100, handler.PrintMedia));
                        hpo.IncreaseSamePageCount();
                    }
                    else if (noStatusLine)
                    {
                        // With noStatusLine set (and the first test false) the line shows only the
                        // open count, without the best possible upcoming time.
                        string openString = string.Format(handler.GetString("OPEN2.Text"),
                        catPrint.OpenCount);

                        fileOutput += handler.PrintToFile(sw, openString);
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        hpo.IncreaseSamePageCount();

                        handler.AddPrintObject(new HeaderPrintObject(openString, false, 5, 100, handler.PrintMedia));
                        hpo.IncreaseSamePageCount();

                        // The ready-for-awards notice is added only when requested and the
                        // category reports itself ready at the current time of day.
                        if (showReadyForAwards && catPrint.ReadyForAwards(competition.StartTime, startTimespan, includeOutsidersInResults))
                        {
                            string informationString = handler.GetString("READY_FOR_AWARDS.Text");
                            fileOutput += handler.PrintToFile(sw, informationString);
                            handler.AddPrintObject(new HeaderPrintObject(informationString, false, 5, 100, handler.PrintMedia));
                            hpo.IncreaseSamePageCount();
                        }
                    }
                    else
                    {
                        // Computed before the open check although it is used only when runners are
                        // still open; a value of 0 or less leaves "- " as the time text.
                        int bestPossibleTime = catPrint.GetBestPossibleUpcomingTime(competition.StartTime, startTimespan, includeOutsidersInResults);
                        if (catPrint.OpenCount > 0)
                        {
                            string bestPossibleString = "- ";

                            if (bestPossibleTime > 0)
                            {
                                // The best possible time is converted from the handler's timing
                                // accuracy to milliseconds before being formatted by
                                // GetTimeFromSeconds.
                                int ro = CalculationsHandler.ConvertTime(bestPossibleTime, handler.TimingAccuracy, ObriRio.DataAccessLayer.Competition.TimingAccuracy.Millisecond);
                                bestPossibleString = Utilities.GetTimeFromSeconds(ro);
                            }

                            string bestPossibleTimeString = string.Format(handler.GetString("BEST_POSSIBLE_UPCOMING_TIME.Text"), bestPossibleString, catPrint.OpenCount);

                            fileOutput += handler.PrintToFile(sw, bestPossibleTimeString);
                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                            hpo.IncreaseSamePageCount();

                            handler.AddPrintObject(new HeaderPrintObject(bestPossibleTimeString, false, 5, 100, handler.PrintMedia));
                            hpo.IncreaseSamePageCount();


                            if (showReadyForAwards && catPrint.ReadyForAwards(competition.StartTime, startTimespan, includeOutsidersInResults))
                            {
                                string informationString = handler.GetString("READY_FOR_AWARDS.Text");
                                fileOutput += handler.PrintToFile(sw, informationString);
                                handler.AddPrintObject(new HeaderPrintObject(informationString, false, 5, 100, handler.PrintMedia));
                                hpo.IncreaseSamePageCount();
                            }
                        }
                    }

                    // A blank separator follows the status lines and counts toward the heading's
                    // same-page group.
                    handler.AddPrintObject(new EmptyPrintObject());
                    hpo.IncreaseSamePageCount();
                    fileOutput += handler.PrintToFile(sw, "");

                    // Branch order matters: a positive bestCount overrides area and print-mode
                    // selection, and areaResults overrides the print mode.
                    if (bestCount > 0)
                    {
                        ArrayList arrList = new ArrayList();
                        arrList.AddRange(catPrint.OK);
                        // Uses the public overload with a bestCount, so the row loop stops after
                        // that many places while still including persons tied with the last
                        // counted place.
                        DoResultsPrint(arrList, "", sw, bestCount, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, false,
                            includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                    }
                    // if areaResults, vain tulokset suomikarttaalueittai
                    else if (areaResults)
                    {
                        // Each area is listed separately, in the order of the dictionary's keys,
                        // with its own heading and ranking starting from 1.
                        if (areasAndTheirClubs != null && areasAndTheirClubs.Count > 0)
                        {
                            foreach (string areaName in areasAndTheirClubs.Keys)
                            {
                                List<Person> persons = new List<Person>();
                                List<string> partnerNames = areasAndTheirClubs[areaName];

                                foreach (Person person in catPrint.OK)
                                {
                                    // Matching uses the club name lowercased, so an area's club
                                    // list only matches entries stored in lowercase.
                                    if (partnerNames.Contains(person.Club.ToLower()))
                                    {
                                        if (person.Outsider < 1 || includeOutsidersInResults)  // okuja ei voida huomioida alueellisessa tarkastelussa, koska ne voivat kuulua useaankin eri alueeseen
                                        {
                                            persons.Add(person);
                                        }
                                    }
                                }

                                if (persons.Count > 0)
                                {
                                    // The area subset is re-sorted by time because it is gathered
                                    // in the category's order from several clubs.
                                    persons.Sort(new TimeComparer());
                                    // The area name goes to the printer as a data-pair heading and
                                    // to the file as text, encoded only for HTML.
                                    handler.AddPrintObject(new DataPairPrintObject(areaName, "", 5, 90, 1, true, handler.PrintMedia));
                                    hpo.IncreaseSamePageCount();

                                    fileOutput += handler.PrintToFile(sw, handler.PrintMedia == PrintMedias.EHtml ? System.Net.WebUtility.HtmlEncode(areaName) : areaName);

                                    ArrayList arrayList = new ArrayList();
                                    arrayList.AddRange(persons);
                                    fileOutput += DoResultsPrint(arrayList, "", sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, false,
                                        includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);

                                    handler.AddPrintObject(new EmptyPrintObject(handler.PrintMedia));
                                    hpo.IncreaseSamePageCount();

                                    fileOutput += handler.PrintToFile(sw, "");
                                }
                            }
                        }

                    }
                    else if (print < 0)
                    {
                        // Full results mode: finishers, then DNF, then disqualified, and
                        // optionally DNS, each list taken from the outsider-only, non-outsider or
                        // complete set.
                        ArrayList arrList = null;

                        // print open
                        arrList = new ArrayList();
                        if (onlyOutsiders)
                        {
                            arrList.AddRange(catPrint.GetOutsidersOkSorted());
                        }
                        else if (excludeOutsidersCompletely)
                        {
                            arrList.AddRange(catPrint.GetNonOutsidersOkSorted());
                        }
                        else
                        {
                            arrList.AddRange(catPrint.OK);
                        }

                        fileOutput += DoResultsPrint(arrList, "", sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, onlyOutsiders,
                            includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, dayResult, handler);

                        // print dnfs
                        arrList = new ArrayList();
                        if (onlyOutsiders)
                        {
                            arrList.AddRange(catPrint.GetOutsidersDnfSorted());
                        }
                        else if (excludeOutsidersCompletely)
                        {
                            arrList.AddRange(catPrint.GetNonOutsidersDnfSorted());
                        }
                        else
                        {
                            arrList.AddRange(catPrint.DidNotFinish);
                        }
                        // Passing a status text such as the DNF abbreviation makes every row show
                        // that text instead of a time, with no position, gap or penalty.
                        fileOutput += DoResultsPrint(arrList, handler.GetString("DNF_SHORT2.Text"), sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, onlyOutsiders, includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, dayResult, handler);

                        // print disqs
                        arrList = new ArrayList();
                        if (onlyOutsiders)
                        {
                            arrList.AddRange(catPrint.GetOutsidersDisqSorted());
                        }
                        else if (excludeOutsidersCompletely)
                        {
                            arrList.AddRange(catPrint.GetNonOutsidersDisqSorted());
                        }
                        else
                        {
                            arrList.AddRange(catPrint.Disqualified);
                        }
                        fileOutput += DoResultsPrint(arrList, handler.GetString("DISQUALIFIED_SHORT2.Text"), sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, onlyOutsiders, includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, dayResult, handler);

                        // DNS rows are optional and are the only full-results list printed without
                        // day results.
                        if (includeDns)
                        {
                            // print dnss
                            arrList = new ArrayList();
                            if (onlyOutsiders)
                            {
                                arrList.AddRange(catPrint.GetOutsidersDnsSorted());
                            }
                            else if (excludeOutsidersCompletely)
                            {
                                arrList.AddRange(catPrint.GetNonOutsidersDnsSorted());
                            }
                            else
                            {
                                arrList.AddRange(catPrint.DidNotStart);
                            }
                            fileOutput += DoResultsPrint(arrList, handler.GetString("DNS_SHORT.Text"), sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, onlyOutsiders, includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                        }

                    }
                    else if (print == 1)
                    {
                        // prints ok
                        ArrayList arrList = new ArrayList();
                        // Awarded-only mode prints just the persons returned by GetAwarded;
                        // otherwise all finishers are printed.
                        if (awardedOnly)
                        {
                            arrList.AddRange(catPrint.GetAwarded(false, includeOutsidersInResults));
                        }
                        else
                        {
                            arrList.AddRange(catPrint.OK);
                        }
                        DoResultsPrint(arrList, "", sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty, false,
                            includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);

                        // With awardedOnly and a PrizeSetting of -100, disqualified and DNF lists
                        // follow the awarded persons.
                        if (awardedOnly && catPrint.PrizeSetting == -100)
                        {
                            arrList = new ArrayList();
                            arrList.AddRange(catPrint.Disqualified);
                            DoResultsPrint(arrList, handler.GetString("DISQUALIFIED_SHORT2.Text"), sw, firstNameFirst,
                                longClubNames, layoutNameStart, catPrint.Penalty, false,
                                includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);

                            arrList = new ArrayList();
                            arrList.AddRange(catPrint.DidNotFinish);
                            DoResultsPrint(arrList, handler.GetString("DNF_SHORT2.Text"), sw, firstNameFirst,
                                longClubNames, layoutNameStart, catPrint.Penalty, false,
                                includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                        }
                    }
                    else if (print == 2)
                    {
                        // prints disqs
                        ArrayList arrList = new ArrayList();
                        arrList.AddRange(catPrint.Disqualified);
                        DoResultsPrint(arrList, handler.GetString("DISQUALIFIED_SHORT2.Text"), sw, firstNameFirst,
                            longClubNames, layoutNameStart, catPrint.Penalty, false,
                            includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                    }
                    else if (print == 3)
                    {
                        // prints dnfs
                        ArrayList arrList = new ArrayList();
                        arrList.AddRange(catPrint.DidNotFinish);
                        DoResultsPrint(arrList, handler.GetString("DNF_SHORT2.Text"), sw, firstNameFirst,
                            longClubNames, layoutNameStart, catPrint.Penalty, false,
                            includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                    }
                    else if (print == 0)
                    {
                        // prints open
                        ArrayList arrList = new ArrayList();
                        bool endUpdated;
                        // GetOpen returns OpenPerson entries, so the overload that sets open to
                        // true is used; those rows show TimeWouldBe and no position.
                        arrList.AddRange(catPrint.GetOpen(competition.StartTime, startTimespan, out endUpdated));
                        DoResultsPrint(arrList, sw, firstNameFirst, longClubNames, layoutNameStart, catPrint.Penalty,
                            false, includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                    }
                    else if (print == 5)
                    {
                        // prints dns
                        ArrayList arrList = new ArrayList();
                        arrList.AddRange(catPrint.DidNotStart);
                        DoResultsPrint(arrList, handler.GetString("DNS_SHORT.Text"), sw, firstNameFirst,
                            longClubNames, layoutNameStart, catPrint.Penalty, false,
                            includeOutsidersInResults, outsidersText, highlightPerson, ref linesPrinted, null, handler);
                    }

                    // Every category is closed with an end object, whatever branch printed its
                    // rows.
                    handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                    hpo.IncreaseSamePageCount();

                    if (handler.PrintMedia == PrintMedias.EHtml)
                    {
                        handler.PrintToFile(sw, "");
                        handler.PrintToFile(sw, "</pre>\r\n");
                    }

                    // Adds the number of person rows printed in this category to the heading's
                    // same-page group.
                    hpo.IncreaseSamePageCount(linesPrinted);
                }

                // The HTML end is written and the streams closed only when a file was opened.
                if (filePath != "")
                {
                    if (handler.PrintMedia == PrintMedias.EHtml)
                    {
                        ObriRio.PrintingEngine.PrintHandler.PrintHtmlFileEnd(sw);
                    }

                    try { sw.Close(); fs.Close(); }
                    catch { }
                }
            }
            catch
            {
                // On any failure the partial file is closed and deleted, so no half-written
                // listing remains, and the exception is rethrown to the caller.
                if (filePath != "")
                {
                    try { sw.Close(); fs.Close(); }
                    catch { }

                    try { System.IO.File.Delete(filePath); }
                    catch { }
                }

                throw;
            }

            return 0;
        }

        /// <summary>
        /// Plain list without a best-count limit: bestCount -1 disables the cut-off and open is
        /// false, so each entry must be a Person.
        /// </summary>
        private static string DoResultsPrint(ArrayList persons, string text, System.IO.StreamWriter file,
            bool firstNameFirst, bool longClubNames, string printLayoutNameBeginning, int categoryPenalty, bool onlyOutsiders, bool includeOutsidersInResults, string outsidersText,
            ObriRio.DataAccessLayer.Person highlightPerson, ref int lineCount, Dictionary<int, Result> dayResults, IPrintHandler handler)
        {
            return DoResultsPrint(persons, text, file, -1,
                firstNameFirst, longClubNames, printLayoutNameBeginning, categoryPenalty, onlyOutsiders, includeOutsidersInResults, outsidersText,
                highlightPerson, ref lineCount, dayResults, handler);
        }

        /// <summary>
        /// Public entry that keeps the best-count limit; entries must be Person objects because
        /// open is false.
        /// </summary>
        public static string DoResultsPrint(ArrayList persons, string text, System.IO.StreamWriter file, int bestCount,
            bool firstNameFirst, bool longClubNames, string printLayoutNameBeginning, int categoryPenalty, bool onlyOutsiders, bool includeOutsidersInResults, string outsidersText,
            ObriRio.DataAccessLayer.Person highlightPerson, ref int lineCount, Dictionary<int, Result> dayResults, IPrintHandler handler)
        {
            return DoResultsPrint(persons, text, file, bestCount, false,
                firstNameFirst, longClubNames, printLayoutNameBeginning, categoryPenalty, onlyOutsiders, includeOutsidersInResults, outsidersText,
                highlightPerson, ref lineCount, dayResults, handler);
        }

        /// <summary>
        /// Open-runner list: entries must be OpenPerson objects, no status text is shown, and there
        /// is no best-count limit.
        /// </summary>
        private static string DoResultsPrint(ArrayList persons, System.IO.StreamWriter file,
            bool firstNameFirst, bool longClubNames, string printLayoutNameBeginning, int categoryPenalty, bool onlyOutsiders, bool includeOutsidersInResults, string outsidersText,
            ObriRio.DataAccessLayer.Person highlightPerson, ref int lineCount, Dictionary<int, Result> dayResults, IPrintHandler handler)
        {
            return DoResultsPrint(persons, "", file, -1, true,
                firstNameFirst, longClubNames, printLayoutNameBeginning, categoryPenalty, onlyOutsiders, includeOutsidersInResults, outsidersText,
                highlightPerson, ref lineCount, dayResults, handler);
        }

        /// <summary>
        /// Prints person to file in html / txt format
        /// </summary>
        /// <returns>string containing printed lines without tags</returns>
        private static string DoResultsPrint(ArrayList persons, string text, System.IO.StreamWriter file, int bestCount, bool open,
            bool firstNameFirst, bool longClubNames, string printLayoutNameBeginning, int categoryPenalty, bool onlyOutsiders, bool includeOutsidersInResults, string outsidersText,
            ObriRio.DataAccessLayer.Person highlightPerson, ref int lineCount, Dictionary<int, Result> dayResults, IPrintHandler handler)
        {
            // positionOfCurrent counts rows and gives the place number; lastPersonsTime is the
            // time of the last row that printed a place, used to detect ties; leaderTime is the
            // base for the gap column.
            string result = "";
            int positionOfCurrent = 1;
            int lastPersonsTime = -1;
            int leaderTime = -1;


            // Both layouts are looked up by layout prefix, medium and language; within each, keys
            // 1 to 12 hold the settings for the columns below, where element [0] enables the
            // column and element [1] is passed on as its size.
            Dictionary<int, int[]> printerSettings = handler.PrintLayouts[printLayoutNameBeginning + "Printer_" + handler.LanguageCode];
            Dictionary<int, int[]> htmlSettings = handler.PrintLayouts[printLayoutNameBeginning + "Html_" + handler.LanguageCode];


            for (int jt = 0; jt < persons.Count; jt++)
            {
                OpenPerson openPerson = null;
                Person person = null;

                if (open)
                {
                    openPerson = (OpenPerson)persons[jt];
                    person = openPerson.Person;
                }
                else
                {
                    person = (Person)persons[jt];
                }

                // Example of the cut-off with bestCount 3 and times 100, 110, 120, 120, 130: rows
                // 1 to 3 print, row 4 exceeds the count but ties with 120 and prints, and row 5
                // stops the loop.
                if (bestCount > 0)
                {
                    // With a best-count limit, the first outsider ends the list when outsiders are
                    // not ranked.
                    if (person.Outsider > 0 && !includeOutsidersInResults) { break; }
                    // if this is not within top10 in category
                    if (positionOfCurrent > bestCount)
                    {
                        // and it's not the first person, break the loop
                        if (jt == 0) { break; }

                        // if it has different time than last person, break this loop
                        if (open)
                        {
                            if (((OpenPerson)persons[jt - 1]).Person.ResultTime != person.ResultTime) { break; }
                        }
                        else
                        {
                            if (((Person)persons[jt - 1]).ResultTime != person.ResultTime) { break; }
                        }
                    }
                }


                string txt = "";
                string sForm = "";

                // tarkastellaan oliko kyse day + final kombovakiosta
                bool dayPlusFinal = false;
                // Layout names containing ECombinedPlusFinal blank the status text in the main
                // time column below.
                if (printLayoutNameBeginning.Contains("ECombinedPlusFinal")) { dayPlusFinal = true; }

                // lastPersonsTime stays -1 until a row prints a place, so leaderTime follows each
                // row until then and is fixed by the first placed row.
                if (lastPersonsTime == -1)
                {
                    leaderTime = person.ResultTime;
                }

                ColumnPrinter[] columns = new ColumnPrinter[11];

                // position
                if (person.ResultTime == lastPersonsTime || text != "" || open || (person.Outsider > 0 && !onlyOutsiders && !includeOutsidersInResults) || person.ResultTime == 0)
                {
                    columns[0] = new ColumnPrinter("", printerSettings[1][0], printerSettings[1][1], 1, StringAlignment.Near, handler.PrintMedia);
                    if (htmlSettings[1][0] > 0)
                    {
                        // The file line uses composite formatting "{0,n} ": a negative n
                        // left-aligns and a positive n right-aligns the value within n characters.
                        txt = "{0," + htmlSettings[1][1].ToString() + "} ";
                        sForm += string.Format(txt, "");
                    }
                }
                else
                {
                    columns[0] = new ColumnPrinter(positionOfCurrent.ToString() + ".", printerSettings[1][0], printerSettings[1][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlSettings[1][0] > 0)
                    {
                        txt = "{0," + htmlSettings[1][1].ToString() + "} ";
                        sForm += string.Format(txt, positionOfCurrent.ToString() + ".");
                    }

                    // Only placed rows update lastPersonsTime, so a tie is always measured against
                    // the last time that was given a place.
                    lastPersonsTime = person.ResultTime;
                }

                // competition number
                columns[1] = new ColumnPrinter(person.CompNo.ToString(), printerSettings[2][0], printerSettings[2][1], 1, StringAlignment.Far, handler.PrintMedia);
                if (htmlSettings[2][0] > 0)
                {
                    txt = "{0," + htmlSettings[2][1].ToString() + "} ";
                    sForm += string.Format(txt, person.CompNo.ToString());
                }


                // name
                string name = person.Name;
                if (firstNameFirst) { name = Utilities.FirstNameFirst(person.Name); }
                columns[2] = new ColumnPrinter(name, printerSettings[3][0], printerSettings[3][1], 1, StringAlignment.Near, handler.PrintMedia);
                if (htmlSettings[3][0] > 0)
                {
                    // Names longer than the column are cut to the absolute width first, because
                    // alignment padding never shortens text; with width -20 a 25-character name
                    // becomes its first 20 characters, left-aligned.
                    if (name.Length > Math.Abs(htmlSettings[3][1]))
                    {
                        txt = "{0," + htmlSettings[3][1].ToString() + "} ";
                        sForm += string.Format(txt, name.Substring(0, Math.Abs(htmlSettings[3][1])));
                    }
                    else
                    {
                        txt = "{0," + htmlSettings[3][1].ToString() + "} ";
                        sForm += string.Format(txt, name);
                    }
                }

                // outsider-teksti
                string osider = "";
                if (person.Outsider > 0)
                {
                    // The outsider marker appears only when outsiders are included in results;
                    // otherwise the column is empty.
                    if (includeOutsidersInResults) { osider = outsidersText; }
                }
                columns[3] = new ColumnPrinter(osider, printerSettings[4][0], printerSettings[4][1], 1, StringAlignment.Far, handler.PrintMedia);
                if (htmlSettings[4][0] > 0)
                {
                    txt = "{0," + htmlSettings[4][1].ToString() + "} ";
                    sForm += string.Format(txt, osider);
                }


                // club
                string clubShortTotal;
                if (longClubNames)
                {
                    // In long-name mode the printer column still gets person.Club but uses layout
                    // key 9, while the file line uses the long name from the handler, asked with a
                    // limit of 30, and is cut to the column width.
                    columns[4] = new ColumnPrinter(person.Club, printerSettings[9][0], printerSettings[9][1], 1, StringAlignment.Near, handler.PrintMedia);
                    clubShortTotal = handler.GetLongClubName(person.Club, true, 30);
                    if (htmlSettings[9][0] > 0)
                    {
                        if (clubShortTotal.Length > Math.Abs(htmlSettings[9][1]))
                        {
                            txt = "{0," + htmlSettings[9][1].ToString() + "} ";
                            sForm += string.Format(txt, clubShortTotal.Substring(0, Math.Abs(htmlSettings[9][1])));
                        }
                        else
                        {
                            txt = "{0," + htmlSettings[9][1].ToString() + "} ";
                            sForm += string.Format(txt, clubShortTotal);
                        }
                    }
                }
                else
                {
                    columns[4] = new ColumnPrinter(person.Club, printerSettings[5][0], printerSettings[5][1], 1, StringAlignment.Near, handler.PrintMedia);
                    if (htmlSettings[5][0] > 0)
                    {
                        if (person.Club.Length > Math.Abs(htmlSettings[5][1]))
                        {
                            txt = "{0," + htmlSettings[5][1].ToString() + "} ";
                            sForm += string.Format(txt, person.Club.Substring(0, Math.Abs(htmlSettings[5][1])));
                        }
                        else
                        {
                            txt = "{0," + htmlSettings[5][1].ToString() + "} ";
                            sForm += string.Format(txt, person.Club);
                        }
                    }
                }

                // Slots 5 to 7 normally hold the time, gap and penalty columns; with day results
                // they move to 8 to 10 so that the day columns can occupy 5 to 7.
                int indexOfMainBoardInsert = 5;
                int indexOfMainBoardTime = 6;
                int indexOfPenaltyColumn = 7;

                // jos kyseessa on combined-raportti, tehdaan pari sarakevarausta lisaa yhteisplussa saakeille, esim. paivan sija & ero voittajaan
                if (dayResults != null)
                {
                    string pos = "";
                    string time = "";
                    string timeUp = "";

                    // For status rows the status text goes to the day time column, leaving
                    // position and gap empty.
                    if (text != "")
                    {
                        time = text;
                    }
                    else
                    {
                        // Persons without a day result get empty day columns; a day gap is shown
                        // only when it is above zero.
                        if (dayResults.ContainsKey(person.Id))
                        {
                            Result dPerson = dayResults[person.Id];

                            pos = dPerson.PositionText;
                            time = Utilities.GetTime(dPerson.ResultTime, (int)handler.TimingAccuracy, false);
                            if (dPerson.TimeBehindLeader > 0) { timeUp = "+" + Utilities.GetTime(dPerson.TimeBehindLeader, (int)handler.TimingAccuracy, false); }
                        }
                    }

                    // muutetaan indeksit suuremmiksi toimimaan jatkossa
                    indexOfMainBoardInsert += 3;
                    indexOfMainBoardTime += 3;
                    indexOfPenaltyColumn += 3;

                    columns[5] = new ColumnPrinter(pos, printerSettings[10][0], printerSettings[10][1], 1, StringAlignment.Far, handler.PrintMedia);
                    columns[6] = new ColumnPrinter(time, printerSettings[11][0], printerSettings[11][1], 1, StringAlignment.Far, handler.PrintMedia);
                    columns[7] = new ColumnPrinter(timeUp, printerSettings[12][0], printerSettings[12][1], 1, StringAlignment.Far, handler.PrintMedia);

                    if (htmlSettings[10][0] > 0)
                    {
                        txt = "{0," + htmlSettings[10][1].ToString() + "} ";
                        sForm += string.Format(txt, pos);
                    }

                    if (htmlSettings[11][0] > 0)
                    {
                        txt = "{0," + Utilities.HtmlFormat(htmlSettings[11][1], (int)handler.TimingAccuracy) + "} ";
                        sForm += string.Format(txt, time);
                    }

                    if (htmlSettings[12][0] > 0)
                    {
                        txt = "{0," + Utilities.HtmlFormat(htmlSettings[12][1], (int)handler.TimingAccuracy) + "} ";
                        sForm += string.Format(txt, timeUp);
                    }
                }


                // check if no text: no time then (used to print dnfs, disqs)
                if (text == "")
                {
                    // result time
                    string ro = "";
                    // A time is shown only when ResultTime is positive; open rows show the
                    // projected TimeWouldBe, everyone else the recorded time.
                    if (person.ResultTime > 0)
                    {
                        if (open)
                        {
                            ro = Utilities.GetTime(openPerson.TimeWouldBe, (int)handler.TimingAccuracy, false);
                        }
                        else
                        {
                            ro = Utilities.GetTime(person.ResultTime, (int)handler.TimingAccuracy, false);
                        }
                    }
                    columns[indexOfMainBoardInsert] = new ColumnPrinter(ro, printerSettings[6][0], printerSettings[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlSettings[6][0] > 0)
                    {
                        txt = "{0," + Utilities.HtmlFormat(htmlSettings[6][1], (int)handler.TimingAccuracy) + "} ";
                        sForm += string.Format(txt, ro);
                    }
                }
                else
                {
                    string statusText = text;
                    // In day-plus-final layouts the status is not repeated in the main time
                    // column; for rows that have day data it already appears in the day time
                    // column.
                    if (dayPlusFinal) { statusText = ""; }
                    columns[indexOfMainBoardInsert] = new ColumnPrinter(statusText, printerSettings[6][0], printerSettings[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlSettings[6][0] > 0)
                    {
                        txt = "{0," + Utilities.HtmlFormat(htmlSettings[6][1], (int)handler.TimingAccuracy) + "} ";
                        sForm += string.Format(txt, statusText);
                    }
                }

                // Gap and penalty are filled only for finished rows with a time; status rows and
                // open rows get empty columns in the else branch.
                if (text == "" && !open)
                {
                    // time up/down from the leader
                    if (positionOfCurrent == 1)
                    {
                        // The first row has no gap because it sets the leader time.
                        columns[indexOfMainBoardTime] = new ColumnPrinter("", printerSettings[7][0], printerSettings[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlSettings[7][0] > 0)
                        {
                            txt = "{0," + Utilities.HtmlFormat(htmlSettings[7][1], (int)handler.TimingAccuracy) + "} ";
                            sForm += string.Format(txt, "");
                        }
                    }
                    else
                    {
                        if (person.ResultTime < 1)
                        {
                            columns[indexOfMainBoardTime] = new ColumnPrinter("", printerSettings[7][0], printerSettings[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                            if (htmlSettings[7][0] > 0)
                            {
                                txt = "{0," + Utilities.HtmlFormat(htmlSettings[7][1], (int)handler.TimingAccuracy) + "} ";
                                sForm += string.Format(txt, "");
                            }
                        }
                        else
                        {
                            string upDown = "";
                            // The gap is the difference from leaderTime with its sign; for a
                            // leader at 3600 and a person at 3725 it is 125 in timing units, shown
                            // as "+" followed by GetTime(125).
                            int upsDowns = person.ResultTime - leaderTime;
                            if (upsDowns > 0)
                            {
                                upDown = "+" + Utilities.GetTime(upsDowns, (int)handler.TimingAccuracy, false, false);
                            }
                            else
                            {
                                upsDowns = leaderTime - person.ResultTime;
                                upDown = "-" + Utilities.GetTime(upsDowns, (int)handler.TimingAccuracy, false, false);
                            }

                            columns[indexOfMainBoardTime] = new ColumnPrinter(upDown, printerSettings[7][0], printerSettings[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                            if (htmlSettings[7][0] > 0)
                            {
                                txt = "{0," + Utilities.HtmlFormat(htmlSettings[7][1], (int)handler.TimingAccuracy) + "} ";
                                sForm += string.Format(txt, upDown);
                            }
                        }
                    }




                    // penalties
                    if (person.CheckingStatus == 1)
                    {
                        // Penalties are shown only for checked rows (CheckingStatus 1) with a time
                        // and a positive category penalty, as the penalty letter plus PenaltyCount
                        // / categoryPenalty; 6 and 2 give the letter followed by 3, and integer
                        // division drops any remainder.
                        if (person.PenaltyCount > 0 && categoryPenalty > 0 && person.ResultTime > 0)
                        {
                            columns[indexOfPenaltyColumn] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (person.PenaltyCount / categoryPenalty).ToString(), printerSettings[8][0], printerSettings[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                            if (htmlSettings[8][0] > 0)
                            {
                                txt = "{0," + htmlSettings[8][1].ToString() + "} ";
                                sForm += string.Format(txt, handler.GetString("PENALTY_LETTER.Text") + (person.PenaltyCount / categoryPenalty).ToString());
                            }
                        }
                        else
                        {
                            columns[indexOfPenaltyColumn] = new ColumnPrinter("", printerSettings[8][0], printerSettings[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                        }
                    }
                    else
                    {
                        // Rows not yet checked show "?" in the penalty column.
                        columns[indexOfPenaltyColumn] = new ColumnPrinter("?", printerSettings[8][0], printerSettings[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlSettings[8][0] > 0)
                        {
                            txt = "{0," + htmlSettings[8][1].ToString() + "} ";
                            sForm += string.Format(txt, "?");
                        }
                    }
                }
                else
                {
                    columns[indexOfMainBoardTime] = new ColumnPrinter("", printerSettings[7][0], printerSettings[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                    columns[indexOfPenaltyColumn] = new ColumnPrinter("", printerSettings[8][0], printerSettings[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                }

                // Slots not filled above (8 to 10 without day results) get empty zero-size
                // columns, so the print object always receives 11 non-null columns.
                if (columns[8] == null) { columns[8] = new ColumnPrinter("", 0, 0, 1, StringAlignment.Far, handler.PrintMedia); }
                if (columns[9] == null) { columns[9] = new ColumnPrinter("", 0, 0, 1, StringAlignment.Far, handler.PrintMedia); }
                if (columns[10] == null) { columns[10] = new ColumnPrinter("", 0, 0, 1, StringAlignment.Far, handler.PrintMedia); }


                handler.AddPrintObject(new MultiColumnPrintObject(columns));

                // lineCount is passed by reference, so rows printed by several calls for one
                // category add up in the caller's counter.
                lineCount++;

                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    // Encoding happens after padding, so column widths are measured on the raw
                    // text and an entity such as &amp; can make an HTML line longer than its
                    // layout.
                    sForm = System.Net.WebUtility.HtmlEncode(sForm);
                }

                // The highlighted person's line is wrapped in highlight markers in the returned
                // text only; the call that writes to the file receives the line without them.
                if (highlightPerson != null && highlightPerson == person)
                {
                    result += "<highlight>";
                    result += handler.PrintToFile(file, sForm);
                    result += "</highlight>";
                }
                else
                {
                    result += handler.PrintToFile(file, sForm);
                }

                // The place counter grows on every row, including rows whose place is left blank,
                // so after a tie the next place skips numbers.
                positionOfCurrent++;
            }
            return result;
        }
    }
}
