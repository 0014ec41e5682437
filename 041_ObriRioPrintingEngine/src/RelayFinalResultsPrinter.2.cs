/*
 * Exports relay final results for a set of categories to two outputs at once: print objects queued
 * on the print handler, and text written through a FilePrinter. Print sets the page header first.
 * Then, for every category with entries, it adds a bold category title, an optional line of leg
 * course lengths from PrintCourseLengths, and the team rows from PrintResults. It also tells the
 * title object how many following lines belong on its page. PrintResults writes one row per team
 * and then one row per leg, filling seven columns whose widths come from language-specific layout
 * tables. OkStatus decides whether a row shows a time or a status text.
 */
namespace ObriRio.PrintingEngine
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using ObriRio.DataAccessLayer;
    using ObriRio.UtilityClasses;
    using ObriRio.CommunicationClasses;
    using ObriRio.CalculationManager.Relay;

    public class RelayFinalResultsPrinter
    {
        /// <summary>
        /// Each printed category restarts fileOutput with its title text and appends the rest to
        /// it, so on return fileOutput carries the text of the last printed category. Exceptions
        /// are logged and not rethrown.
        /// </summary>
        public static void Print(CategoryPrints[] catsToPrint,
                                 Competition competition,
                                 IPrintHandler handler,
                                 string title,
                                 ILogProvider log,
                                 string filePath,
                                 bool requireNewPage,
                                 bool includeNotStarted,
                                 bool longClubNames,
                                 bool firstNameFirst,
                                 bool removeHtmlTags,
                                 out string fileOutput)
        {
            // The out parameter is assigned before anything else, so it is set even on the early
            // return when no file printer can be created.
            fileOutput = "";
            PrintMedias printMedia = handler.PrintMedia;
            FilePrinter filePrinter = FilePrinter.Create(filePath, title, handler, removeHtmlTags);
            int timingAccuracy = (int)competition.GetTimingAccuracy();
            // A null file printer stops the method before the header or any print object is added,
            // so nothing at all is produced.
            if (filePrinter == null)
                return;

            try
            {
                PrintElement header = new PrintElement(null);
                string test = PrintHandler.FormatPrintHeader(competition);
                // The competition header text and the print time take adjacent ranges, 0 to 70 and
                // 70 to 100, so the time sits right-aligned after the header text.
                header.AddText(test, 0, 70);
                string time = String.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                header.AddText(time, StringAlignment.Far, 70, 100);
                handler.SetHeader(header);
                filePrinter.WriteHeader(competition);
                filePrinter.WriteCategoryLinks(catsToPrint);
                int catNo = 1;
                bool first = true;
                foreach (CategoryPrints cp in catsToPrint)
                {
                    // Categories with no entries are skipped entirely: no title, no file section
                    // and no page break.
                    if (cp.TotalCount >= 1)
                    {
                        // Only categories after the first can force a new page, so the first title
                        // never starts with a blank page even when requireNewPage is set.
                        BoldHeaderPrintObject cpObject = new BoldHeaderPrintObject(cp.Name, false, handler.PrintMedia, (first ? false : requireNewPage));
                        first = false;
                        handler.AddPrintObject(cpObject);
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        // Every object added after the title raises its same-page count: this
                        // spacer, the optional lengths line and its spacer, the result rows, and
                        // the closing spacer.
                        cpObject.IncreaseSamePageCount();
                        fileOutput = filePrinter.WriteTitle(cp.Name, catNo);
                        filePrinter.StartHtmlPreSection();
                        string courseLengthsText = PrintCourseLengths(cp, handler, filePrinter);
                        // An empty string means the category has no leg lengths, so the lengths
                        // line, its spacer and the extra empty file line are all left out.
                        if (courseLengthsText != "")
                        {
                            cpObject.IncreaseSamePageCount();
                            fileOutput += courseLengthsText;
                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                            cpObject.IncreaseSamePageCount();
                            fileOutput += filePrinter.AddEmptyLine();
                        }

                        int linesOnPage = 0;
                        // linesOnPage comes back as the number of team rows plus leg rows written
                        // for this category.
                        fileOutput += PrintResults(cp.GetTeamFinalResults(), handler, printMedia, filePrinter, timingAccuracy, includeNotStarted, longClubNames, firstNameFirst, out linesOnPage);
                        cpObject.IncreaseSamePageCount(linesOnPage);
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        cpObject.IncreaseSamePageCount();
                        fileOutput += filePrinter.AddEmptyLine();
                        filePrinter.EndHtmlPreSection();
                    }
                }
                // Close(false) marks normal completion. The catch block calls Close(true) instead.
                filePrinter.Close(false);
            }
            catch (Exception ex)
            {
                // The log provider is optional. Without it the failure is silent apart from the
                // file being closed.
                if (log != null)
                {
                    log.FireLog("RelayFinalResultsPrinter::Print(): " + ex.Message);
                }
                filePrinter.Close(true);
            }
        }

        /// <summary>
        /// Builds a text such as "(5.2 + 4.8 + 6.0)" from the leg lengths in list order, each with
        /// one decimal in the current culture. It queues the text as a header line and returns the
        /// file text. It returns an empty string when the category has no leg lengths.
        /// </summary>
        private static string PrintCourseLengths(CategoryPrints category, IPrintHandler handler, FilePrinter filePrinter)
        {
            List<double> courseLengths = category.GetCourseLengthsOfLegs();
            if (courseLengths.Count > 0)
            {
                string lengths = "";
                foreach (double length in courseLengths)
                {
                    double l = (double)length;
                    // An empty accumulator marks the first leg, which opens the parenthesis. Each
                    // later leg is prefixed with " + ".
                    if (lengths == "")
                    {
                        lengths = String.Format("({0:0.0}", l);
                    }
                    else
                    {
                        lengths += String.Format(" + {0:0.0}", l);
                    }
                }
                lengths += ")";
                handler.AddPrintObject(new HeaderPrintObject(lengths, false, 5, 100, handler.PrintMedia));
                return filePrinter.Write(lengths);
            }
            return "";
        }

        /// <summary>
        /// Both layout tables are looked up by a key that includes the language code, so a missing
        /// layout for the handler's language throws KeyNotFoundException. Columns are keyed 1 to 7,
        /// and entries [0] and [1] go straight to each ColumnPrinter. lineCount counts the team
        /// rows and leg rows written.
        /// </summary>
        private static string PrintResults(List<TeamFinalResult> results, IPrintHandler handler, PrintMedias printMedia, FilePrinter filePrinter, int timingAccuracy, bool includeNotStarted, bool longClubNames, bool firstNameFirst, out int lineCount)
        {
            string fileOutput = "";
            Dictionary<int, int[]> printLayout = handler.PrintLayouts["ETeamFinalResultsPrinter_" + handler.LanguageCode];
            Dictionary<int, int[]> htmlPrintLayout = handler.PrintLayouts["ETeamFinalResultsPrinterHtml_" + handler.LanguageCode];
            lineCount = 0;
            foreach (TeamFinalResult result in results)
            {
                // A team whose status is NotSet is skipped together with all its legs. A team that
                // did not start is skipped the same way unless includeNotStarted is set.
                if (result.Team.CheckingStatus == (int)Status.NotSet)
                    continue;

                if (result.Team.CheckingStatus == (int)Status.DidNotStart && !includeNotStarted)
                    continue;

                string htmlColumns = "";
                ColumnPrinter[] printObject = new ColumnPrinter[7];
                //pos
                string position = Utilities.FormatPosition(result.Position, "- ");
                printObject[0] = new ColumnPrinter(position, printLayout[1][0], printLayout[1][1], 1, StringAlignment.Far, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 1, position);
                //stno
                string compNo = "";
                // A start number of zero or less leaves the column empty.
                if (result.Team.CompNo > 0)
                {
                    compNo = result.Team.CompNo.ToString();
                }
                printObject[1] = new ColumnPrinter(compNo, printLayout[2][0], printLayout[2][1], 1, StringAlignment.Far, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 2, compNo);
                //name (club)
                string name = result.Team.ClubName;
                if (longClubNames)
                {
                    name = handler.GetLongClubName(result.Team.ClubName, false);
                }
                // The team number is appended only when positive. For example, club "OK Alpha"
                // with team number 2 prints as "OK Alpha 2".
                if (result.Team.TeamNo > 0)
                {
                    name = name + " " + result.Team.TeamNo.ToString();
                }
                printObject[2] = new ColumnPrinter(name, printLayout[3][0], printLayout[3][1], 1, StringAlignment.Near, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 3, name);

                //behind
                printObject[3] = new ColumnPrinter("", printLayout[4][0], printLayout[4][1], 1, StringAlignment.Far, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 4, "");
                //status
                printObject[4] = new ColumnPrinter("", printLayout[5][0], printLayout[5][1], 1, StringAlignment.Far, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 5, "");
                //time
                string time = "";
                // Statuses accepted by OkStatus show the formatted result time. Any other status
                // shows the handler's status text instead.
                if (OkStatus(result.Team.CheckingStatus))
                {
                    time = Utilities.GetTime(result.Team.ResultTime, timingAccuracy, false);
                }
                else
                {
                    time = handler.GetPersonStatusText(result.Team.CheckingStatus, 0);
                }
                printObject[5] = new ColumnPrinter(time, printLayout[6][0], printLayout[6][1], 1, StringAlignment.Far, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 6, time);
                //time behind
                string behindTime = Utilities.FormatBehindLeader(result.BehindBestTeam, timingAccuracy);
                printObject[6] = new ColumnPrinter(behindTime, printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, printMedia);
                htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 7, behindTime);

                // Team rows use the styled multi-column object and the file Write overload with
                // true. Leg rows use plain versions of both, which separates the two kinds of row
                // in both outputs.
                handler.AddPrintObject(new StyleMultiColumnPrintObject(printObject, false, true));
                fileOutput += filePrinter.Write(htmlColumns, true);
                lineCount++;

                int legNo = 1;
                // Legs are numbered from 1 in the order of LegResults. The number prefixes the
                // runner's name, as in "1 Jane Doe".
                foreach (LegResult leg in result.LegResults)
                {
                    htmlColumns = "";
                    printObject = new ColumnPrinter[7];
                    //pos
                    printObject[0] = new ColumnPrinter("", printLayout[1][0], printLayout[1][1], 1, StringAlignment.Far, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 1, "");
                    //stno
                    printObject[1] = new ColumnPrinter("", printLayout[2][0], printLayout[2][1], 1, StringAlignment.Far, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 2, "");
                    //name
                    name = legNo.ToString() + " " + leg.Person.Name;
                    if (firstNameFirst)
                        name = legNo.ToString() + " " + Utilities.FirstNameFirst(leg.Person.Name);
                    printObject[2] = new ColumnPrinter(name, printLayout[3][0], printLayout[3][1], 1, StringAlignment.Near, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 3, name);
                    //time
                    time = "";
                    // Leg rows ask for status text with the Person overload, while the team row
                    // uses the status code.
                    if (OkStatus(leg.Person.CheckingStatus))
                    {
                        time = Utilities.GetTime(leg.Person.ResultTime, timingAccuracy, false);
                    }
                    else
                    {
                        time = handler.GetPersonStatusText(leg.Person);
                    }
                    printObject[3] = new ColumnPrinter(time, printLayout[4][0], printLayout[4][1], 1, StringAlignment.Far, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 4, time);


                    position = Utilities.FormatPosition(leg.LegPosition);
                    printObject[4] = new ColumnPrinter(position, printLayout[5][0], printLayout[5][1], 1, StringAlignment.Far, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 5, position);

                    //time in change
                    string tic = "";
                    // A time in change of zero or less leaves the column empty.
                    if (leg.TimeInChange > 0)
                    {
                        tic = Utilities.GetTime(leg.TimeInChange, timingAccuracy, false);
                    }
                    printObject[5] = new ColumnPrinter(tic, printLayout[6][0], printLayout[6][1], 1, StringAlignment.Far, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 6, tic);
                    //position in change
                    position = Utilities.FormatPosition(leg.PositionInChange);
                    printObject[6] = new ColumnPrinter(position, printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, printMedia);
                    htmlColumns += Utilities.HtmlFormat(htmlPrintLayout, 7, position);

                    handler.AddPrintObject(new MultiColumnPrintObject(printObject));
                    fileOutput += filePrinter.Write(htmlColumns);
                    lineCount++;

                    legNo++;
                }
            }
            return fileOutput;
        }

        /// <summary>
        /// Both OK and MissingPunch count as having a time to show. Every other status falls back
        /// to status text.
        /// </summary>
        private static bool OkStatus(int checkingStatus)
        {
            if (checkingStatus == (int)Status.OK || checkingStatus == (int)Status.MissingPunch)
            {
                return true;
            }
            return false;
        }
    }
}
