/*
 * Prints per-category competition results through an IPrintHandler, which collects print objects
 * for paged output and also writes text lines to an optional file as plain text or HTML. The long
 * PrintResults overload packs its arguments into a ResultsPrinterSettings and forwards to the
 * settings-based overload. That overload first writes the page header, and for HTML also the
 * category link bar. For each selected category it then writes a title, a summary or open-status
 * block and one or more person lists. The lists are rendered by DoResultsPrint, one multi-column
 * line per person. Strings returned by PrintToFile are gathered into fileOutput. On any exception
 * the partly written file is closed and deleted and the exception is rethrown.
 */
namespace ObriRio.PrintingEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using ObriRio.CalculationManager;
    using ObriRio.CalculationManager.Individual;
    using ObriRio.CommunicationClasses;
    using ObriRio.DataAccessLayer;
    using ObriRio.UtilityClasses;

    /// <summary>
    /// Has only static members and no fields, so calls share no state here; anything kept between
    /// calls lives in the handler passed in.
    /// </summary>
    public class ResultsPrinter
    {
        /// <summary>
        /// Return codes of PrintResults besides 0; the value here equals the literal -100 that
        /// PrintResults returns when area results need the license database and it does not exist.
        /// </summary>
        public enum KnownPrintErrors
        {
            LicenseDatabaseNotAvailable = -100
        }

        /// <summary>
        /// Maps the flat argument list onto settings and returns whatever the main overload
        /// returns. The mapping is not one to one by name: print becomes PersonStatusToPrint,
        /// requireNewPage becomes PageBreakAfterEachCategory, summary becomes
        /// PrintNumberOfCompetitorsSummaryLine, and noStatusLine is inverted into
        /// PrintDetailedOpenStatusLine. highlightPerson is reduced to its Id, or 0 when null.
        /// </summary>
        public static int PrintResults( CategoryPrints[] catsToPrint, ObriRio.DataAccessLayer.Competition competition, int bestCount, int print, 
                                        bool summary, string filePath, string title, bool awardedOnly, bool requireNewPage, bool firstNameFirst, bool longClubNames, 
                                        string layoutNameStart, bool includeDns, bool showReadyForAwards, out string fileOutput, bool areaResults, bool onlyOutsiders, bool includeOutsidersInResults, 
                                        string outsidersText, Person highlightPerson, bool noStatusLine, bool excludeOutsidersCompletely, bool timeToHtmlPrint, bool combined,
                                        IPrintHandler handler)
        {
            return PrintResults(catsToPrint, competition, new ResultsPrinterSettings
            {
                AreaResults = areaResults,
                AwardedOnly = awardedOnly,
                BestCount = bestCount,
                Combined = combined,
                ExcludeOutsidersCompletely = excludeOutsidersCompletely,
                FilePath = filePath,
                FirstNameFirst = firstNameFirst,
                HighlightPersonId = highlightPerson == null ? 0 : highlightPerson.Id,
                IncludeDns = includeDns,
                IncludeOutsidersInResults = includeOutsidersInResults,
                IncludePrintTimeInHtmlPrint = timeToHtmlPrint,
                LayoutNameStart = layoutNameStart,
                LongClubNames = longClubNames,
                OnlyOutsiders = onlyOutsiders,
                OutsidersText = outsidersText,
                PageBreakAfterEachCategory = requireNewPage,
                PersonStatusToPrint = print,
                PrintDetailedOpenStatusLine = !noStatusLine,
                PrintNumberOfCompetitorsSummaryLine = summary,
                ShowReadyForAwards = showReadyForAwards,
                TitleForHtmlPrint = title
            }, handler, out fileOutput);
        }

        /// <summary>
        /// Returns 0 when printing runs to the end, and also when Combined is set but the
        /// categories cannot be combined. Returns -100 when area results are requested and the
        /// license database reports that it does not exist. fileOutput starts empty and grows only
        /// where a PrintToFile result is appended. HTML markup lines and the best-N and
        /// single-status lists write to the file without adding to it.
        /// </summary>
        public static int PrintResults(CategoryPrints[] catsToPrint, ObriRio.DataAccessLayer.Competition competition, ResultsPrinterSettings printSettings,
                                       IPrintHandler handler, out string fileOutput)
        {
            // Passed by reference to GetOpen when the open list is printed.
            bool openFlag = false;
            string filePath = printSettings.FilePath;
            fileOutput = "";
            // Any earlier file is removed first so that the Append stream below starts from an
            // empty file. Failures are ignored, which covers a missing file and also an empty
            // path.
            try
            {
                File.Delete(filePath);
            }
            catch
            {
            }
            FileStream stream = null;
            StreamWriter writer = null;
            try
            {
                // An empty path means no file is written; writer and stream stay null and the null
                // writer is handed to PrintToFile and the HTML helpers as is.
                if (filePath != "")
                {
                    // FileShare.ReadWrite lets other processes open the file while it is being
                    // written. Encoding.Default is the system ANSI code page on .NET Framework.
                    stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    writer = new StreamWriter(stream, System.Text.Encoding.Default);
                }
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    // A non-blank resource key takes precedence over the literal title and is
                    // resolved through the handler's string table.
                    string titleForHtmlPrint = string.IsNullOrWhiteSpace(printSettings.TitleForHtmlPrintResource) ? printSettings.TitleForHtmlPrint : handler.GetString(printSettings.TitleForHtmlPrintResource);
                    PrintHandler.PrintHtmlFileStart(writer, titleForHtmlPrint);
                }
                // Combined mode merges every category into one CategoryPrints and prints only that
                // one. A null merge ends the run with 0 before any header is set.
                if (printSettings.Combined)
                {
                    var combinedResults = CategoryPrints.Combine(catsToPrint);
                    if (combinedResults == null)
                        return 0;

                    catsToPrint = new CategoryPrints[] { combinedResults };
                }
                // The page header carries the competition header text and, right-aligned, the
                // localized print-time message. The same two strings are reused for the HTML h2
                // below.
                PrintElement headerElement = new PrintElement(null);
                string head = PrintHandler.FormatPrintHeader(competition);
                headerElement.AddText(head, 0, 70);
                string message = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                headerElement.AddText(message, StringAlignment.Far, 70, 100);
                handler.SetHeader(headerElement);
                // Wall-clock time truncated to whole seconds. It is taken once so that every
                // category's open-status calculations and open list use the same moment.
                DateTime now = DateTime.Now;
                TimeSpan timeNow = new TimeSpan(now.Hour, now.Minute, now.Second);
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    if (printSettings.IncludePrintTimeInHtmlPrint)
                    {
                        handler.PrintToFile(writer, "\r\n<h2>" + WebUtility.HtmlEncode(head) + " " + WebUtility.HtmlEncode(message) + "</h2>\r\n");
                    }
                    else
                    {
                        handler.PrintToFile(writer, "\r\n<h2>" + WebUtility.HtmlEncode(head) + "</h2>\r\n");
                    }
                }
                // Maps each area name to its list of club names. It stays null when area results
                // are off or the handler has no license database; in the latter case the area
                // branch below prints nothing.
                Dictionary<string, List<string>> areas = null;
                if (printSettings.AreaResults && handler.LicenseDb != null)
                {
                    if (!handler.LicenseDb.Exists())
                        return -100;

                    areas = handler.LicenseDb.GetAllAreas();
                }
                int categoryNumber = 1;
                // The link bar is written only for HTML with more than one category. Its test is
                // the same selection rule as in the category loop, so the nth link points at
                // heading id n. A category qualifies when it has at least one person and best-N is
                // on, or all statuses are printed (negative status), or the chosen status has
                // members: 0 needs open, 2 disqualified, 3 DNF and 5 DNS, while any other value
                // such as 1 passes. Example: status 3 with no DNF skips the category.
                if (handler.PrintMedia == PrintMedias.EHtml && catsToPrint.Length > 1)
                {
                    string links = "";
                    foreach (CategoryPrints category in catsToPrint)
                    {
                        if (category.TotalCount >= 1 && (printSettings.BestCount > 0 || printSettings.PersonStatusToPrint < 0 || (printSettings.PersonStatusToPrint != 0 || category.Open.Count > 0) && (printSettings.PersonStatusToPrint != 2 || category.Disqualified.Count > 0) && (printSettings.PersonStatusToPrint != 3 || category.DnfCount > 0) && (printSettings.PersonStatusToPrint != 5 || category.DnsCount > 0)))
                        {                            
                            links = links + " <a href=\"#" + categoryNumber.ToString() + "\">" + WebUtility.HtmlEncode(category.Name) + "</a> ";
                            categoryNumber++;
                        }
                    }
                    handler.PrintToFile(writer, links);
                }
                // Restarts numbering so that the heading ids written below line up with the link
                // numbers.
                categoryNumber = 1;
                foreach (CategoryPrints prints in catsToPrint)
                {
                    HeaderPrintObject categoryHeader = null;
                    int pageBreaksRequired = 0;
                    if (prints.TotalCount >= 1)
                    {
                        // Skips a category the selected status cannot fill; see the rule at the
                        // link bar. Categories with no persons at all skip the whole block through
                        // the enclosing test instead.
                        if (!(printSettings.BestCount > 0 || printSettings.PersonStatusToPrint < 0 || (printSettings.PersonStatusToPrint != 0 || prints.OpenCount > 0) && (printSettings.PersonStatusToPrint != 2 || prints.DisqualifiedCount > 0) && (printSettings.PersonStatusToPrint != 3 || prints.DnfCount > 0) && (printSettings.PersonStatusToPrint != 5 || prints.DnsCount > 0)))
                        {
                            continue;
                        }
                        // Sorts the category's lists before any of them is read; the second
                        // argument is true when outsiders are kept out of the results.
                        prints.SortLists(false, !printSettings.IncludeOutsidersInResults);

                        // Day results are prepared only for the two combined-plus-final layouts.
                        // They are keyed by person Id and DoResultsPrint uses them to fill the
                        // extra day position, time and behind columns.
                        Dictionary<int, ObriRio.CommunicationClasses.Result> dayResults = null;
                        if (printSettings.LayoutNameStart == "ECombinedPlusFinalResults" || printSettings.LayoutNameStart == "ECombinedPlusFinalResultsSimple")
                        {
                            dayResults = prints.PrepareDayResults(Database.CurrentCompetitionDay, !printSettings.IncludeOutsidersInResults);
                        }
                        
                        handler.AddPrintObject(new EmptyPrintObject());
                        fileOutput = fileOutput + handler.PrintToFile(writer, "");
                        // Builds the title with the length to two decimals followed by the
                        // localized kilometre text. A length that converts to an integer below 1,
                        // for example 0.4, leaves just the category name.
                        string categoryTitle = string.Format("{0}   {1:0.00} " + handler.GetString("KILOMETER.Text"), prints.Name, prints.Length);
                        if (Convert.ToInt32(prints.Length) < 1)
                        {
                            categoryTitle = prints.Name;
                        }
                        // In HTML the title becomes an h3 whose id is the running category number,
                        // and the results go into a pre block. In other media the title is a plain
                        // text line. The number advances in both branches.
                        if (handler.PrintMedia == PrintMedias.EHtml)
                        {
                            handler.PrintToFile(writer, "<h3 id=\"" + categoryNumber.ToString() + "\">" + WebUtility.HtmlEncode(categoryTitle) + "</h3>\r\n");
                            categoryNumber++;
                            handler.PrintToFile(writer, "\r\n<pre>");
                        }
                        else
                        {
                            categoryNumber++;
                            fileOutput = fileOutput + handler.PrintToFile(writer, categoryTitle);
                        }
                        // categoryNumber is 2 only right after the first printed category. That
                        // category passes false where later categories pass
                        // PageBreakAfterEachCategory, so the first one never starts with a forced
                        // break.
                        if (categoryNumber == 2)
                        {
                            categoryHeader = new HeaderPrintObject(categoryTitle, false, handler.PrintMedia, false);
                            handler.AddPrintObject(categoryHeader);
                        }
                        else
                        {
                            categoryHeader = new HeaderPrintObject(categoryTitle, false, handler.PrintMedia, printSettings.PageBreakAfterEachCategory);
                            handler.AddPrintObject(categoryHeader);
                        }
                        // A started/DNF/disqualified summary line is printed when it is asked for,
                        // when every person has finished and there is no temp person, or when
                        // outsiders are filtered either way. For those filters the counts come
                        // from the matching outsider or non-outsider subsets instead of the whole
                        // category.
                        if (printSettings.PrintNumberOfCompetitorsSummaryLine || prints.FinishedCount == prints.TotalCount && !prints.HasTempPerson() || printSettings.OnlyOutsiders || printSettings.ExcludeOutsidersCompletely)
                        {
                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                            // Every print object added under this category header is counted on
                            // it, together with the number of result lines added at the end.
                            categoryHeader.IncreaseSamePageCount();
                            string countsText = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"), prints.StartedCount, prints.DnfCount, prints.DisqualifiedCount);
                            if (printSettings.OnlyOutsiders)
                            {
                                countsText = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"), prints.OutsidersStartedCount(), prints.OutsidersDnfCount(), prints.OutsidersDisqCount());
                            }
                            else if (printSettings.ExcludeOutsidersCompletely)
                            {
                                countsText = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"), prints.NonOutsidersStartedCount(), prints.NonOutsidersDnfCount(), prints.NonOutsidersDisqCount());
                            }
                            fileOutput = fileOutput + handler.PrintToFile(writer, countsText);
                            handler.AddPrintObject(new HeaderPrintObject(countsText, false, 5, 100, handler.PrintMedia));
                            categoryHeader.IncreaseSamePageCount();
                        }
                        else if (printSettings.PrintStatusLine)
                        {
                            // The detailed form prints nothing at all when no competitor is open.
                            // Otherwise it shows the best possible upcoming time and open count,
                            // an optional ready-time estimate, and an optional ready-for-awards
                            // line.
                            if (printSettings.PrintDetailedOpenStatusLine)
                            {
                                if (prints.OpenCount > 0)
                                {
                                    int startTimeInSeconds = prints.GetBestPossibleUpcomingTime(competition.StartTime, timeNow, printSettings.IncludeOutsidersInResults);
                                    string timeString = "- ";
                                    // A result of zero or below is shown as "- ". A positive value
                                    // goes through ConvertTime from the handler's timing accuracy
                                    // with ETenthSec before being formatted.
                                    if (startTimeInSeconds > 0)
                                    {
                                        timeString = Utilities.GetTimeFromSeconds(CalculationsHandler.ConvertTime(startTimeInSeconds, handler.TimingAccuracy, ObriRio.DataAccessLayer.Competition.TimingAccuracy.TenthOfASecond));
                                    }
                                    string bestPossibleTimeText = string.Format(handler.GetString("BEST_POSSIBLE_UPCOMING_TIME.Text"), timeString, prints.OpenCount);
                                                                        
                                    fileOutput = fileOutput + handler.PrintToFile(writer, bestPossibleTimeText);
                                    handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                                    categoryHeader.IncreaseSamePageCount();
                                    handler.AddPrintObject(new HeaderPrintObject(bestPossibleTimeText, false, 5, 100, handler.PrintMedia));
                                    categoryHeader.IncreaseSamePageCount();

                                    // Null when the estimate cannot be produced; no line is added
                                    // then.
                                    var categoryWillBeReadyText = GetCategoryWillBeReadyText(prints, competition, timeNow, handler);
                                    if (categoryWillBeReadyText != null)
                                    {
                                        fileOutput = fileOutput + handler.PrintToFile(writer, categoryWillBeReadyText);
                                        handler.AddPrintObject(new HeaderPrintObject(categoryWillBeReadyText, false, 5, 100, handler.PrintMedia));
                                        categoryHeader.IncreaseSamePageCount();
                                    }

                                    if (printSettings.ShowReadyForAwards && prints.ReadyForAwards(competition.StartTime, timeNow, printSettings.IncludeOutsidersInResults))
                                    {
                                        string readyText = handler.GetString("READY_FOR_AWARDS.Text");
                                        fileOutput = fileOutput + handler.PrintToFile(writer, readyText);
                                        handler.AddPrintObject(new HeaderPrintObject(readyText, false, 5, 100, handler.PrintMedia));
                                        categoryHeader.IncreaseSamePageCount();
                                    }
                                }
                            }
                            else
                            {
                                // The short form always prints the open count, including zero,
                                // followed by the optional ready-for-awards line.
                                string openText = string.Format(handler.GetString("OPEN2.Text"), prints.OpenCount);
                                fileOutput = fileOutput + handler.PrintToFile(writer, openText);
                                handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                                categoryHeader.IncreaseSamePageCount();
                                handler.AddPrintObject(new HeaderPrintObject(openText, false, 5, 100, handler.PrintMedia));
                                categoryHeader.IncreaseSamePageCount();
                                if (printSettings.ShowReadyForAwards && prints.ReadyForAwards(competition.StartTime, timeNow, printSettings.IncludeOutsidersInResults))
                                {
                                    string readyText = handler.GetString("READY_FOR_AWARDS.Text");
                                    fileOutput = fileOutput + handler.PrintToFile(writer, readyText);
                                    handler.AddPrintObject(new HeaderPrintObject(readyText, false, 5, 100, handler.PrintMedia));
                                    categoryHeader.IncreaseSamePageCount();
                                }
                            }
                        }
                        // A blank separator goes between the status block and the person lists.
                        handler.AddPrintObject(new EmptyPrintObject());
                        categoryHeader.IncreaseSamePageCount();
                        fileOutput = fileOutput + handler.PrintToFile(writer, "");
                        // Only one list mode runs per category. Best-N wins over area results, and
                        // area results win over PersonStatusToPrint. Status values select:
                        // negative for all statuses, 1 for finished, 2 for disqualified, 3 for
                        // DNF, 0 for open and 5 for DNS. Any other value prints no list.
                        if (printSettings.BestCount > 0)
                        {
                            ArrayList persons = new ArrayList();
                            persons.AddRange(prints.OK);
                            // Only finished persons are used. DoResultsPrint cuts the list after
                            // BestCount positions and keeps extending it through ties.
                            DoResultsPrint(persons, "", prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                        }
                        else if (printSettings.AreaResults)
                        {
                            // For each area, finished persons are collected when their lowercased
                            // club is in that area's list, and outsiders are dropped unless they
                            // are included. A person whose club is listed in several areas appears
                            // under each of them. Areas with no match print nothing. Each area is
                            // sorted by time and printed under its name, and positions restart at
                            // 1 because every DoResultsPrint call starts its own count.
                            if (areas != null && areas.Count > 0)
                            {
                                foreach (string areaName in areas.Keys)
                                {
                                    List<Person> areaPersons = new List<Person>();
                                    List<string> clubsInArea = areas[areaName];
                                    foreach (Person person in prints.OK)
                                    {
                                        if (clubsInArea.Contains(person.Club.ToLower()))
                                        {
                                            if (person.Outsider < 1 || printSettings.IncludeOutsidersInResults)
                                            {
                                                areaPersons.Add(person);
                                            }
                                        }
                                    }
                                    if (areaPersons.Count > 0)
                                    {
                                        areaPersons.Sort(new ObriRio.CalculationManager.Individual.TimeComparer());
                                        handler.AddPrintObject(new DataPairPrintObject(areaName, "", 5, 90, 1, true, handler.PrintMedia));
                                        categoryHeader.IncreaseSamePageCount();
                                        fileOutput = fileOutput + handler.PrintToFile(writer, TextForMedia(areaName, handler));
                                        ArrayList areaList = new ArrayList();
                                        areaList.AddRange(areaPersons);
                                        fileOutput = fileOutput + DoResultsPrint(areaList, "", prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                                        handler.AddPrintObject(new EmptyPrintObject(handler.PrintMedia));
                                        categoryHeader.IncreaseSamePageCount();
                                        fileOutput = fileOutput + handler.PrintToFile(writer, "");
                                    }
                                }
                            }
                        }
                        else if (printSettings.PersonStatusToPrint < 0)
                        {
                            // All-statuses mode prints finished, DNF, disqualified and,
                            // optionally, DNS persons in that order. Each list is taken from the
                            // outsiders-only, non-outsiders or full set according to the filter.
                            // The text argument marks non-finished lists, so their time column
                            // shows the status word and no positions, diffs or penalties are
                            // printed. Day results are passed for all lists except DNS.
                            ArrayList allList = new ArrayList();
                            if (printSettings.OnlyOutsiders)
                            {
                                allList.AddRange(prints.GetOutsidersOkSorted());
                            }
                            else if (printSettings.ExcludeOutsidersCompletely)
                            {
                                allList.AddRange(prints.GetNonOutsidersOkSorted());
                            }
                            else
                            {
                                allList.AddRange(prints.OK);
                            }
                            fileOutput = fileOutput + DoResultsPrint(allList, "", prints.Penalty, printSettings, writer, handler, dayResults, ref pageBreaksRequired);
                            allList = new ArrayList();
                            if (printSettings.OnlyOutsiders)
                            {
                                allList.AddRange(prints.GetOutsidersDnfSorted());
                            }
                            else if (printSettings.ExcludeOutsidersCompletely)
                            {
                                allList.AddRange(prints.GetNonOutsidersDnfSorted());
                            }
                            else
                            {
                                allList.AddRange(prints.DidNotFinish);
                            }
                            fileOutput = fileOutput + DoResultsPrint(allList, handler.GetString("DNF_SHORT2.Text"), prints.Penalty, printSettings, writer, handler, dayResults, ref pageBreaksRequired);
                            allList = new ArrayList();
                            if (printSettings.OnlyOutsiders)
                            {
                                allList.AddRange(prints.GetOutsidersDisqSorted());
                            }
                            else if (printSettings.ExcludeOutsidersCompletely)
                            {
                                allList.AddRange(prints.GetNonOutsidersDisqSorted());
                            }
                            else
                            {
                                allList.AddRange(prints.Disqualified);
                            }
                            fileOutput = fileOutput + DoResultsPrint(allList, handler.GetString("DISQUALIFIED_SHORT2.Text"), prints.Penalty, printSettings, writer, handler, dayResults, ref pageBreaksRequired);
                            if (printSettings.IncludeDns)
                            {
                                allList = new ArrayList();
                                if (printSettings.OnlyOutsiders)
                                {
                                    allList.AddRange(prints.GetOutsidersDnsSorted());
                                }
                                else if (printSettings.ExcludeOutsidersCompletely)
                                {
                                    allList.AddRange(prints.GetNonOutsidersDnsSorted());
                                }
                                else
                                {
                                    allList.AddRange(prints.DidNotStart);
                                }
                                fileOutput = fileOutput + DoResultsPrint(allList, handler.GetString("DNS_SHORT.Text"), prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                            }
                        }
                        else if (printSettings.PersonStatusToPrint == 1)
                        {
                            // With AwardedOnly only the awarded persons are listed. When the
                            // category's PrizeSetting is -100, the disqualified and DNF lists
                            // follow them.
                            ArrayList okList = new ArrayList();
                            if (printSettings.AwardedOnly)
                            {
                                okList.AddRange(prints.GetAwarded(false, printSettings.IncludeOutsidersInResults));
                            }
                            else
                            {
                                okList.AddRange(prints.OK);
                            }
                            DoResultsPrint(okList, "", prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                            if ((printSettings.AwardedOnly && prints.PrizeSetting == -100))
                            {
                                okList = new ArrayList();
                                okList.AddRange(prints.Disqualified);
                                DoResultsPrint(okList, handler.GetString("DISQUALIFIED_SHORT2.Text"), prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                                okList = new ArrayList();
                                okList.AddRange(prints.DidNotFinish);
                                DoResultsPrint(okList, handler.GetString("DNF_SHORT2.Text"), prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                            }
                        }
                        else if (printSettings.PersonStatusToPrint == 2)
                        {
                            ArrayList disqualifiedList = new ArrayList();
                            disqualifiedList.AddRange(prints.Disqualified);
                            DoResultsPrint(disqualifiedList, handler.GetString("DISQUALIFIED_SHORT2.Text"), prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                        }
                        else if (printSettings.PersonStatusToPrint == 3)
                        {
                            ArrayList dnfList = new ArrayList();
                            dnfList.AddRange(prints.DidNotFinish);
                            DoResultsPrint(dnfList, handler.GetString("DNF_SHORT2.Text"), prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                        }
                        else if (printSettings.PersonStatusToPrint == 0)
                        {
                            // GetOpen yields OpenPerson items, and DoResultsPrint casts to
                            // OpenPerson whenever PersonStatusToPrint is 0, so this branch and
                            // that cast go together.
                            ArrayList openList = new ArrayList();
                            openList.AddRange(prints.GetOpen(competition.StartTime, timeNow, out openFlag));
                            DoResultsPrint(openList, "", prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                        }
                        else if (printSettings.PersonStatusToPrint == 5)
                        {
                            ArrayList dnsList = new ArrayList();
                            dnsList.AddRange(prints.DidNotStart);
                            DoResultsPrint(dnsList, handler.GetString("DNS_SHORT.Text"), prints.Penalty, printSettings, writer, handler, null, ref pageBreaksRequired);
                        }
                        // The category is closed in print objects, and for HTML the pre block is
                        // ended. The header count then grows by the number of result lines
                        // DoResultsPrint counted.
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        categoryHeader.IncreaseSamePageCount();
                        if (handler.PrintMedia == PrintMedias.EHtml)
                        {
                            handler.PrintToFile(writer, "");
                            handler.PrintToFile(writer, "</pre>\r\n");
                        }
                        categoryHeader.IncreaseSamePageCount(pageBreaksRequired);
                    }
                }
                // On success the HTML trailer is written only when a file exists; the writer and
                // stream are closed, with close errors ignored.
                if (filePath != "")
                {
                    if (handler.PrintMedia == PrintMedias.EHtml)
                    {
                        PrintHandler.PrintHtmlFileEnd(writer);
                    }
                    try
                    {
                        writer.Close();
                        stream.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // On failure the file is closed and deleted so that no half-written output stays
                // behind, and the original exception is rethrown to the caller.
                if (filePath != "")
                {
                    try
                    {
                        writer.Close();
                        stream.Close();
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
                throw;
            }
            return 0;
        }

        /// <summary>
        /// HTML-encodes text only for HTML media; printer and plain text output get the value
        /// unchanged.
        /// </summary>
        private static string TextForMedia(string value, IPrintHandler handler)
        {
            return handler.PrintMedia == PrintMedias.EHtml ? WebUtility.HtmlEncode(value) : value;
        }

        /// <summary>
        /// Estimates, from all persons and the category's prizes, when the category will be ready
        /// for prizes. It returns a "cannot be calculated yet" message, a formatted "ready at the
        /// latest" time, or null for any other outcome. Any exception also yields null, so the
        /// caller just omits the line.
        /// </summary>
        private static string GetCategoryWillBeReadyText(CategoryPrints cp, ObriRio.DataAccessLayer.Competition competition, TimeSpan now, IPrintHandler handler)
        {
            try
            {
                var simulation = CategoryCalculator.CalculateCategoryReadyTime(cp.GetAll(), cp.Prizes, competition.StartTime, now, competition.GetTimingAccuracy());
                switch (simulation.Item1)
                {
                    case CategoryCalculator.Result.ReadyTimeCannotBeCalculatedYet:
                        return handler.GetString("CATEGORY_READY_TIME_CANNOT_BE_YET_CALCULATED.Text");
                    case CategoryCalculator.Result.ReadyTimeWasResolved:
                        return string.Format(handler.GetString("CATEGORY_READY_FOR_PRIZES_LATEST_AT.Text"), simulation.Item2.Value.ToString());
                    default:
                        return null;
                }
            }
            catch
            {
                // this time is just info, if there is an exception => I will not show it.
            }
            return null;
        }

        /// <summary>
        /// Renders one line per person in two forms: an 11-column MultiColumnPrintObject for the
        /// handler and a fixed-width text line written through PrintToFile. Returns the
        /// concatenated PrintToFile results and adds one to lineCount per printed person. text is
        /// empty for finished lists and holds a status word otherwise; a non-empty text blanks
        /// positions, time diffs and penalties.
        /// </summary>
        public static string DoResultsPrint( ArrayList persons, string text, int categoryPenalty, ResultsPrinterSettings printSettings,
                                             StreamWriter file, IPrintHandler handler, Dictionary<int, Result> dayResults, ref int lineCount)
        {
            string output = "";
            // position counts printed persons. lastPositionTime is the time of the last numbered
            // person, and timeForCompetitor is the leader time that diffs are measured against.
            int position = 1;
            int lastPositionTime = -1;
            int timeForCompetitor = -1;
            // Layouts are looked up by LayoutNameStart plus "Printer_" or "Html_" plus the
            // language code, and map column numbers to int pairs. For the text line, pair[0] above
            // 0 turns the column on and pair[1] is the string.Format alignment, where a negative
            // value left-aligns and its absolute value is the truncation length.
            Dictionary<int, int[]> printerLayout = handler.PrintLayouts[printSettings.LayoutNameStart + "Printer_" + handler.LanguageCode];
            Dictionary<int, int[]> htmlLayout = handler.PrintLayouts[printSettings.LayoutNameStart + "Html_" + handler.LanguageCode];
            // In open mode the items are OpenPerson wrappers; in every other mode they are Person
            // objects.
            bool openList = printSettings.PersonStatusToPrint == 0;
            for (int i = 0; i < persons.Count; i++)
            {
                OpenPerson openPerson = null;
                Person person = null;
                if (openList)
                {
                    openPerson = (OpenPerson)persons[i];
                    person = openPerson.Person;
                }
                else
                {
                    person = (Person)persons[i];
                }
                // In best-N mode the loop stops at the first outsider when outsiders are not
                // included, leaving out everyone after it. Past BestCount it continues only while
                // times equal the previous person's. Example: BestCount 3 and times 100, 110, 120,
                // 120, 130 print four lines, with the fourth tied at 120, and stop at 130.
                if (printSettings.BestCount > 0)
                {
                    if ((person.Outsider > 0) && !printSettings.IncludeOutsidersInResults)
                    {
                        break;
                    }
                    else
                    {
                        if (position > printSettings.BestCount)
                        {
                            if (i == 0)
                            {
                                break;
                            }
                            if (openList)
                            {
                                if (((OpenPerson)persons[i - 1]).Person.ResultTime != person.ResultTime)
                                {
                                    break;
                                }
                            }
                            else if (((Person)persons[i - 1]).ResultTime != person.ResultTime)
                            {
                                break;
                            }
                        }
                    }
                }
                string format = "";
                string htmlLine = "";
                bool combinedFinal = false;
                // With combined-plus-final layouts, status words are not repeated in the time
                // column; the day time column already shows them.
                if (printSettings.LayoutNameStart.Contains("ECombinedPlusFinal"))
                {
                    combinedFinal = true;
                }
                // The leader time keeps following each person until the first numbered line is
                // printed, then stays fixed for the rest of the list.
                if (lastPositionTime == -1)
                {
                    timeForCompetitor = person.ResultTime;
                }
                // Slots 0 to 4 hold position, number, name, outsider mark and club. Slots 5 to 7
                // hold time, diff and penalty, or the day columns when day results exist, in which
                // case time, diff and penalty move to 8 to 10.
                ColumnPrinter[] printers = new ColumnPrinter[11];
                // The position is left blank for a tie with the last numbered time, a status list,
                // the open list, an outsider who is not counted, or a zero time. Otherwise the
                // position is printed and its time remembered. Example: times 100, 100, 120 show
                // "1.", blank, "3.".
                if ((((person.ResultTime == lastPositionTime) || (text != "")) || openList) || ((person.Outsider > 0) && !printSettings.OnlyOutsiders && !printSettings.IncludeOutsidersInResults) || (person.ResultTime == 0))
                {
                    printers[0] = new ColumnPrinter("", printerLayout[1][0], printerLayout[1][1], 1, StringAlignment.Near, handler.PrintMedia);
                    if (htmlLayout[1][0] > 0)
                    {
                        format = "{0," + htmlLayout[1][1].ToString() + "} ";
                        htmlLine = htmlLine + string.Format(format, "");
                    }
                }
                else
                {
                    printers[0] = new ColumnPrinter(position.ToString() + ".", printerLayout[1][0], printerLayout[1][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[1][0] > 0)
                    {
                        format = "{0," + htmlLayout[1][1].ToString() + "} ";
                        htmlLine = htmlLine + string.Format(format, position.ToString() + ".");
                    }
                    lastPositionTime = person.ResultTime;
                }
                printers[1] = new ColumnPrinter(person.CompNo.ToString(), printerLayout[2][0], printerLayout[2][1], 1, StringAlignment.Far, handler.PrintMedia);
                if (htmlLayout[2][0] > 0)
                {
                    format = "{0," + htmlLayout[2][1].ToString() + "} ";
                    htmlLine = htmlLine + string.Format(format, person.CompNo.ToString());
                }
                string name = person.Name;
                if (printSettings.FirstNameFirst)
                {
                    name = Utilities.FirstNameFirst(person.Name);
                }
                printers[2] = new ColumnPrinter(name, printerLayout[3][0], printerLayout[3][1], 1, StringAlignment.Near, handler.PrintMedia);
                if (htmlLayout[3][0] > 0)
                {
                    // The HTML name is cut to the absolute layout width before padding. Example:
                    // width -20 and a 25-character name give its first 20 characters, left-aligned
                    // and padded to 20.
                    if (name.Length > Math.Abs(htmlLayout[3][1]))
                    {
                        format = "{0," + htmlLayout[3][1].ToString() + "} ";
                        htmlLine = htmlLine + string.Format(format, name.Substring(0, Math.Abs(htmlLayout[3][1])));
                    }
                    else
                    {
                        format = "{0," + htmlLayout[3][1].ToString() + "} ";
                        htmlLine = htmlLine + string.Format(format, name);
                    }
                }
                string outsiderText = "";
                // The outsider marker appears only when outsiders are included in the results;
                // otherwise the column is printed empty.
                if ((person.Outsider > 0) && printSettings.IncludeOutsidersInResults)
                {
                    outsiderText = printSettings.OutsidersText;
                }
                printers[3] = new ColumnPrinter(outsiderText, printerLayout[4][0], printerLayout[4][1], 1, StringAlignment.Far, handler.PrintMedia);
                if (htmlLayout[4][0] > 0)
                {
                    format = "{0," + htmlLayout[4][1].ToString() + "} ";
                    htmlLine = htmlLine + string.Format(format, outsiderText);
                }
                int timeColumn = 5;
                int diffColumn = 6;
                int penaltyColumn = 7;
                // With long club names, the printer column still gets the short club from layout
                // column 9, while the text line uses the long name from GetLongClubName, cut to
                // the layout width.
                if (printSettings.LongClubNames)
                {
                    printers[4] = new ColumnPrinter(person.Club, printerLayout[9][0], printerLayout[9][1], 1, StringAlignment.Near, handler.PrintMedia);
                    string longClubName = handler.GetLongClubName(person.Club, true, 30);
                    if (htmlLayout[9][0] > 0)
                    {
                        if (longClubName.Length > Math.Abs(htmlLayout[9][1]))
                        {
                            format = "{0," + htmlLayout[9][1].ToString() + "} ";
                            htmlLine = htmlLine + string.Format(format, longClubName.Substring(0, Math.Abs(htmlLayout[9][1])));
                        }
                        else
                        {
                            format = "{0," + htmlLayout[9][1].ToString() + "} ";
                            htmlLine = htmlLine + string.Format(format, longClubName);
                        }
                    }
                }
                else
                {
                    printers[4] = new ColumnPrinter(person.Club, printerLayout[5][0], printerLayout[5][1], 1, StringAlignment.Near, handler.PrintMedia);
                    if (htmlLayout[5][0] > 0)
                    {
                        if (person.Club.Length > Math.Abs(htmlLayout[5][1]))
                        {
                            format = "{0," + htmlLayout[5][1].ToString() + "} ";
                            htmlLine = htmlLine + string.Format(format, person.Club.Substring(0, Math.Abs(htmlLayout[5][1])));
                        }
                        else
                        {
                            format = "{0," + htmlLayout[5][1].ToString() + "} ";
                            htmlLine = htmlLine + string.Format(format, person.Club);
                        }
                    }
                }
                // Day columns show the status word as day time for status lists. Otherwise they
                // show the person's day position, time and, when positive, a "+" time behind the
                // leader. A person missing from dayResults gets blank day columns.
                if (dayResults != null)
                {
                    string dayPosition = "";
                    string dayTime = "";
                    string dayBehind = "";
                    if (text != "")
                    {
                        dayTime = text;
                    }
                    else if (dayResults.ContainsKey(person.Id))
                    {
                        Result result = dayResults[person.Id];
                        dayPosition = result.PositionText;
                        dayTime = Utilities.GetTime(result.ResultTime, (int) handler.TimingAccuracy, false);
                        if (result.TimeBehindLeader > 0)
                        {
                            dayBehind = "+" + Utilities.GetTime(result.TimeBehindLeader, (int) handler.TimingAccuracy, false);
                        }
                    }
                    // The day columns take slots 5 to 7, so time, diff and penalty shift to slots
                    // 8 to 10.
                    timeColumn = 8;
                    diffColumn = 9;
                    penaltyColumn = 10;
                    printers[5] = new ColumnPrinter(dayPosition, printerLayout[10][0], printerLayout[10][1], 1, StringAlignment.Far, handler.PrintMedia);
                    printers[6] = new ColumnPrinter(dayTime, printerLayout[11][0], printerLayout[11][1], 1, StringAlignment.Far, handler.PrintMedia);
                    printers[7] = new ColumnPrinter(dayBehind, printerLayout[12][0], printerLayout[12][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[10][0] > 0)
                    {
                        format = "{0," + htmlLayout[10][1].ToString() + "} ";
                        htmlLine = htmlLine + string.Format(format, dayPosition);
                    }
                    if (htmlLayout[11][0] > 0)
                    {
                        format = "{0," + Utilities.HtmlFormat(htmlLayout[11][1], (int) handler.TimingAccuracy) + "} ";
                        htmlLine = htmlLine + string.Format(format, dayTime);
                    }
                    if (htmlLayout[12][0] > 0)
                    {
                        format = "{0," + Utilities.HtmlFormat(htmlLayout[12][1], (int) handler.TimingAccuracy) + "} ";
                        htmlLine = htmlLine + string.Format(format, dayBehind);
                    }
                }
                // For finished and open lists, the time is the projected time for open persons
                // when positive, else the result time when positive, else blank. Time column
                // widths in the text line come from Utilities.HtmlFormat with the timing accuracy.
                if (text == "")
                {
                    string timeText = "";
                    if (openList && openPerson.TimeWouldBe>0)
                    {
                        timeText = Utilities.GetTime(openPerson.TimeWouldBe, (int) handler.TimingAccuracy, false);
                    }
                    else if (person.ResultTime > 0)
                    {
                        timeText = Utilities.GetTime(person.ResultTime, (int) handler.TimingAccuracy, false);
                    }
                    printers[timeColumn] = new ColumnPrinter(timeText, printerLayout[6][0], printerLayout[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[6][0] > 0)
                    {
                        format = "{0," + Utilities.HtmlFormat(htmlLayout[6][1], (int) handler.TimingAccuracy) + "} ";
                        htmlLine = htmlLine + string.Format(format, timeText);
                    }
                }
                else
                {
                    string statusText = text;
                    if (combinedFinal)
                    {
                        statusText = "";
                    }
                    printers[timeColumn] = new ColumnPrinter(statusText, printerLayout[6][0], printerLayout[6][1], 1, StringAlignment.Far, handler.PrintMedia);
                    if (htmlLayout[6][0] > 0)
                    {
                        format = "{0," + Utilities.HtmlFormat(htmlLayout[6][1], (int) handler.TimingAccuracy) + "} ";
                        htmlLine = htmlLine + string.Format(format, statusText);
                    }
                }
                // Diffs and penalties appear only for finished lists. Position 1 and persons
                // without a positive time get a blank diff. Others get their time minus the leader
                // time: for example 3725 against 3600 prints "+" and the time for 125. When the
                // difference is not positive, the reverse difference is printed with "-".
                if ((text == "") && !openList)
                {
                    if (position == 1)
                    {
                        printers[diffColumn] = new ColumnPrinter("", printerLayout[7][0], printerLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlLayout[7][0] > 0)
                        {
                            format = "{0," + Utilities.HtmlFormat(htmlLayout[7][1], (int) handler.TimingAccuracy) + "} ";
                            htmlLine = htmlLine + string.Format(format, "");
                        }
                    }
                    else if (person.ResultTime < 1)
                    {
                        printers[diffColumn] = new ColumnPrinter("", printerLayout[7][0], printerLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlLayout[7][0] > 0)
                        {
                            format = "{0," + Utilities.HtmlFormat(htmlLayout[7][1], (int) handler.TimingAccuracy) + "} ";
                            htmlLine = htmlLine + string.Format(format, "");
                        }
                    }
                    else
                    {
                        string diffText = "";
                        int timeInSecs = person.ResultTime - timeForCompetitor;
                        if (timeInSecs > 0)
                        {
                            diffText = "+" + Utilities.GetTime(timeInSecs, (int) handler.TimingAccuracy, false, false, "");
                        }
                        else
                        {
                            timeInSecs = timeForCompetitor - person.ResultTime;
                            diffText = "-" + Utilities.GetTime(timeInSecs, (int) handler.TimingAccuracy, false, false, "");
                        }
                        printers[diffColumn] = new ColumnPrinter(diffText, printerLayout[7][0], printerLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlLayout[7][0] > 0)
                        {
                            format = "{0," + Utilities.HtmlFormat(htmlLayout[7][1], (int) handler.TimingAccuracy) + "} ";
                            htmlLine = htmlLine + string.Format(format, diffText);
                        }

                    }
                    // A penalty shows only for CheckingStatus 1 with positive penalty count,
                    // category penalty and result time. It prints the penalty letter followed by
                    // the integer quotient, so 6 over 2 gives 3. Any other checking status prints
                    // "?".
                    if (person.CheckingStatus == 1)
                    {
                        if ((person.PenaltyCount > 0) && (categoryPenalty > 0) && (person.ResultTime > 0))
                        {
                            printers[penaltyColumn] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (person.PenaltyCount / categoryPenalty).ToString(), printerLayout[8][0], printerLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                            if (htmlLayout[8][0] > 0)
                            {
                                format = "{0," + htmlLayout[8][1].ToString() + "} ";
                                htmlLine = htmlLine + string.Format(format, handler.GetString("PENALTY_LETTER.Text") + (person.PenaltyCount / categoryPenalty).ToString());
                            }
                        }
                        else
                        {
                            printers[penaltyColumn] = new ColumnPrinter("", printerLayout[8][0], printerLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                        }
                    }
                    else
                    {
                        printers[penaltyColumn] = new ColumnPrinter("?", printerLayout[8][0], printerLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                        if (htmlLayout[8][0] > 0)
                        {
                            format = "{0," + htmlLayout[8][1].ToString() + "} ";
                            htmlLine = htmlLine + string.Format(format, "?");
                        }
                    }
                }
                else
                {
                    // Status and open lists get empty diff and penalty printer columns and no
                    // text-line columns for them.
                    printers[diffColumn] = new ColumnPrinter("", printerLayout[7][0], printerLayout[7][1], 1, StringAlignment.Far, handler.PrintMedia);
                    printers[penaltyColumn] = new ColumnPrinter("", printerLayout[8][0], printerLayout[8][1], 1, StringAlignment.Far, handler.PrintMedia);
                }
                // Without day results, slots 8 to 10 are still null at this point. Empty
                // zero-width printers fill them so the multi-column object always receives 11
                // entries.
                if (printers[8] == null)
                {
                    printers[8] = new ColumnPrinter("", 0, 0, 1, StringAlignment.Far, handler.PrintMedia);
                }
                if (printers[9] == null)
                {
                    printers[9] = new ColumnPrinter("", 0, 0, 1, StringAlignment.Far, handler.PrintMedia);
                }
                if (printers[10] == null)
                {
                    printers[10] = new ColumnPrinter("", 0, 0, 1, StringAlignment.Far, handler.PrintMedia);
                }
                handler.AddPrintObject(new MultiColumnPrintObject(printers));
                lineCount++;
                // The highlight markers wrap only the returned string for the chosen person; they
                // are not passed to PrintToFile.
                if (printSettings.HighlightPersonId == person.Id)
                {
                    output = output + "<highlight>";
                    output = output + handler.PrintToFile(file, TextForMedia(htmlLine, handler));
                    output = output + "</highlight>";
                }
                else
                {
                    output = output + handler.PrintToFile(file, TextForMedia(htmlLine, handler));
                }
                // position advances for every printed person, including those with a blank
                // position, so numbering skips past ties.
                position++;
            }
            return output;
        }
    }
}
