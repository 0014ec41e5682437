/*
 * Writes relay results leg by leg, per category, both to the print handler and to a file through
 * FilePrinter. There are two table forms: per person (the leg result itself) and per team (the
 * standings at the changeover). Print sets the page header, writes the file header and category
 * links, then for each category with entries and each selected leg adds a bold category header and
 * a leg heading, followed by the rows from one of the two row printers. Each heading and every row
 * it returns raise the same-page count of that leg's bold header object. ParseLegs turns the legs
 * text into the leg numbers to print, and OkStatus decides whether a time or a status text is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager.Relay;
using ObriRio.CommunicationClasses;

namespace ObriRio.PrintingEngine
{
    public class RelayLegResultsPrinter
    {
        public static void Print(CategoryPrints[] catsToPrint,
            Competition competition,
            IPrintHandler handler,
            bool resultsByTeam,
            ILogProvider log,
            string filePath,
            bool requireNewPage,
            bool includeNotStarted,
            bool longClubNames,
            bool firstNameFirst,
            bool removeHtmlTags,
            string legs,
            out string fileOutput)
        {
            fileOutput = "";

            PrintMedias printMedia = handler.PrintMedia;
            // The file title depends on the report form, so the team form gets its own name.
            string fileNameString = handler.GetString("LEG_TIMES.Text");
            if (resultsByTeam)
            {
                fileNameString = handler.GetString("SITUATION_IN_CHANGE_OVER.Text");
            }
            FilePrinter filePrinter = FilePrinter.Create(filePath, fileNameString, handler, removeHtmlTags);

            // TIMING ACCURACY
            int timingAccuracy = (int)competition.GetTimingAccuracy();

            // When no file printer can be created, the method returns before anything is added to
            // the print handler, so neither the paper nor the file output is produced.
            if (filePrinter == null)
            {
                return;
            }

            try
            {
                // SET HEADER
                PrintElement headerElement = new PrintElement(null);
                string left = PrintHandler.FormatPrintHeader(competition);
                headerElement.AddText(left, 0, 70);

                string right = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                headerElement.AddText(right, StringAlignment.Far, 70, 100);
                handler.SetHeader(headerElement);

                filePrinter.WriteHeader(competition);

                // WRITE ALL CATEGORY LINKS AT THE TOP
                filePrinter.WriteCategoryLinks(catsToPrint);

                int titleCount = 1;
                bool firstIteration = true;
                foreach (CategoryPrints cat in catsToPrint)
                {
                    // Categories with no entries are skipped entirely, so they get no heading, no
                    // file title and no title number.
                    if (cat.TotalCount < 1)
                        continue;

                    // A leg text that cannot be parsed, or a single leg above the category's leg
                    // count, gives an empty list, so the category prints nothing.
                    List<int> legsToPrint = ParseLegs(legs, cat);
                    bool titleFirstIteration = true;
                    foreach (int leg in legsToPrint)
                    {
                        // SET BOLD HEADER (CATEGORY NAME)
                        BoldHeaderPrintObject head = new BoldHeaderPrintObject(cat.Name, false, handler.PrintMedia, (firstIteration ? false : requireNewPage));
                        firstIteration = false;
                        handler.AddPrintObject(head);
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        head.IncreaseSamePageCount();

                        // The numbered file title is written once per category, not once per leg,
                        // so titleCount advances by one for each printed category.
                        if (titleFirstIteration)
                        {
                            fileOutput = filePrinter.WriteTitle(cat.Name, titleCount);
                            titleCount++;
                            titleFirstIteration = false;
                        }


                        // LEG STRING
                        string legOut = string.Format(handler.GetString("LEG_NUMBER.Text"), leg);
                        // The course length is appended to the leg heading only when it is
                        // positive.
                        double legLength = cat.GetCourseLengthOfLeg(leg);
                        if (legLength > 0)
                            legOut += string.Format(handler.GetString("CHANGE_OVER2.Text"), legLength);

                        handler.AddPrintObject(new HeaderPrintObject(legOut, false, 5, 100, handler.PrintMedia));
                        head.IncreaseSamePageCount();
                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        head.IncreaseSamePageCount();
                        fileOutput = filePrinter.WriteBold(legOut);

                        filePrinter.StartHtmlPreSection();

                        int lines = 0;
                        if (resultsByTeam)
                            fileOutput += PrintResultsByTeam(cat.GetTeamLegResults(leg, resultsByTeam), handler, printMedia, filePrinter, timingAccuracy, includeNotStarted, longClubNames, firstNameFirst, out lines);
                        else
                            fileOutput += PrintResultsByPerson(cat.GetTeamLegResults(leg, resultsByTeam), handler, printMedia, filePrinter, timingAccuracy, includeNotStarted, longClubNames, firstNameFirst, out lines);
                        // The row printer reports only the rows it actually added, after
                        // filtering, and they are counted into the same grouping as the headings.
                        head.IncreaseSamePageCount(lines);

                        handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                        head.IncreaseSamePageCount();
                        fileOutput += filePrinter.AddEmptyLine();
                        filePrinter.EndHtmlPreSection();
                    }
                }

                // ADD FINISHING THINGS
                filePrinter.Close(false);
            }
            catch (Exception)
            {
                // On any exception the file printer is closed with the true flag and nothing is
                // rethrown or logged, so the caller sees only the output produced so far.
                filePrinter.Close(true);
            }
        }

        private static string PrintResultsByPerson(List<TeamLegResult> results,
            IPrintHandler handler,
            PrintMedias printMedia,
            FilePrinter filePrinter,
            int timingAccuracy,
            bool includeNotStarted,
            bool longClubNames,
            bool firstNameFirst,
            out int lineCount)
        {
            string fileOutput = "";

            // Layouts are looked up by language code, so a language with no matching layout
            // entries throws here, and that is caught in Print.
            Dictionary<int, int[]> layout = handler.PrintLayouts["EPersonLegResultsPrinter_" + handler.LanguageCode];
            Dictionary<int, int[]> layoutHtml = handler.PrintLayouts["EPersonLegResultsPrinterHtml_" + handler.LanguageCode];

            lineCount = 0;
            bool bold = true;
            foreach (TeamLegResult result in results)
            {
                // Rows with person status 0 are never printed. Status 5 rows are printed only when
                // includeNotStarted is set.
                if (result.LegResult.Person.CheckingStatus == 0)
                {
                    continue;
                }
                if (result.LegResult.Person.CheckingStatus == 5 && !includeNotStarted)
                {
                    continue;
                }

                string htmlLine = "";
                // Six cells keyed 1 to 6 in both the print and HTML layouts: position, competition
                // number, name, leg time, behind leader and club.
                ColumnPrinter[] pos = new ColumnPrinter[6];

                // Position
                string sposition = Utilities.FormatPosition(result.LegResult.LegPosition, "- ");
                pos[0] = new ColumnPrinter(sposition, layout[1][0], layout[1][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 1, sposition);

                // ChangeOverNumber
                string schangeOver = "";
                if (result.Team.CompNo > 0)
                {
                    schangeOver = result.Team.CompNo.ToString();
                }
                pos[1] = new ColumnPrinter(schangeOver, layout[2][0], layout[2][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 2, schangeOver);

                // Name
                string sname = result.LegResult.Person.Name;
                if (firstNameFirst)
                {
                    sname = Utilities.FirstNameFirst(sname);
                }
                pos[2] = new ColumnPrinter(sname, layout[3][0], layout[3][1], 1, StringAlignment.Near, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 3, sname);

                // Legtime
                string stime = "";
                // A time is shown only for statuses 1 and 4 (see OkStatus); any other status is
                // replaced by the handler's status text.
                if (OkStatus(result.LegResult.Person.CheckingStatus))
                {
                    stime = Utilities.GetTime(result.LegResult.Person.ResultTime, timingAccuracy, false);
                }
                else
                {
                    stime = handler.GetPersonStatusText(result.LegResult.Person.CheckingStatus, 0);
                }
                pos[3] = new ColumnPrinter(stime, layout[4][0], layout[4][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 4, stime);

                // LegBehind
                string sleg = Utilities.FormatBehindLeader(result.LegResult.BehindLeader, timingAccuracy);
                pos[4] = new ColumnPrinter(sleg, layout[5][0], layout[5][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 5, sleg);

                // Club
                string sclub = result.Team.ClubName;
                if (longClubNames)
                {
                    sclub = handler.GetLongClubName(result.Team.ClubName, false);
                }
                // A positive team number is appended to the club name, so club "X" with team 2
                // prints as "X 2".
                if (result.Team.TeamNo > 0)
                {
                    sclub = sclub + " " + result.Team.TeamNo.ToString();
                }
                pos[5] = new ColumnPrinter(sclub, layout[6][0], layout[6][1], 1, StringAlignment.Near, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 6, sclub, longClubNames, 20);

                // Print line
                handler.AddPrintObject(new StyleMultiColumnPrintObject(pos, false, bold));

                fileOutput += filePrinter.Write(htmlLine, bold);
                // The bold flag alternates on each printed row and starts true. Rows that are
                // skipped do not flip it.
                bold = !bold;
                lineCount++;
            }

            return fileOutput;
        }

        /// <summary>
        /// Unlike the person form, this one filters on the team's status and orders its seven cells
        /// as position in change, competition number, club, time or gap, name, leg time and leg
        /// position.
        /// </summary>
        private static string PrintResultsByTeam(List<TeamLegResult> results,
            IPrintHandler handler,
            PrintMedias printMedia,
            FilePrinter filePrinter,
            int timingAccuracy,
            bool includeNotStarted,
            bool longClubNames,
            bool firstNameFirst,
            out int lineCount)
        {
            string fileOutput = "";

            Dictionary<int, int[]> layout = handler.PrintLayouts["ETeamLegResultsPrinter_" + handler.LanguageCode];
            Dictionary<int, int[]> layoutHtml = handler.PrintLayouts["ETeamLegResultsPrinterHtml_" + handler.LanguageCode];

            lineCount = 0;
            bool firstTeamInLegLine = true;
            bool bold = true;
            foreach (TeamLegResult result in results)
            {
                if (result.Status == 0)
                {
                    continue;
                }
                if (result.Status == 5 && !includeNotStarted)
                {
                    continue;
                }

                string htmlLine = "";
                ColumnPrinter[] pos = new ColumnPrinter[7];

                // Position
                string sposition = Utilities.FormatPosition(result.LegResult.PositionInChange, "- ");
                pos[0] = new ColumnPrinter(sposition, layout[1][0], layout[1][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 1, sposition);

                // ChangeOverNumber
                string schangeOver = "";
                if (result.Team.CompNo > 0)
                {
                    schangeOver = result.Team.CompNo.ToString();
                }
                pos[1] = new ColumnPrinter(schangeOver, layout[2][0], layout[2][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 2, schangeOver);

                // Club
                string sclub = result.Team.ClubName;
                if (longClubNames)
                {
                    sclub = handler.GetLongClubName(result.Team.ClubName, false);
                }

                if (result.Team.TeamNo > 0)
                {
                    sclub = sclub + " " + result.Team.TeamNo.ToString();
                }

                pos[2] = new ColumnPrinter(sclub, layout[3][0], layout[3][1], 1, StringAlignment.Near, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 3, sclub, longClubNames, 20);

                // LegBehind
                string sleg = "";
                // The first team with status 1 or 4 shows its absolute time in change, and every
                // later such team shows its gap to the best team. For example, if the first row is
                // a team with status 3, it gets status text and the next OK team still shows the
                // absolute time.
                if (OkStatus(result.Status))
                {
                    if (firstTeamInLegLine)
                    {
                        sleg = Utilities.GetTime(result.LegResult.TimeInChange, timingAccuracy, false);
                        firstTeamInLegLine = false;
                    }
                    else
                    {
                        sleg = Utilities.FormatBehindLeader(result.BehindBestTeam, timingAccuracy);
                    }
                }
                else
                {
                    sleg = handler.GetPersonStatusText(result.Status, 0);
                }
                pos[3] = new ColumnPrinter(sleg, layout[4][0], layout[4][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 4, sleg);

                // Name
                string sname = result.LegResult.Person.Name;
                if (firstNameFirst)
                {
                    sname = Utilities.FirstNameFirst(sname);
                }
                pos[4] = new ColumnPrinter(sname, layout[5][0], layout[5][1], 1, StringAlignment.Near, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 5, sname);

                // Legtime
                string stime = "";
                // The leg time uses the runner's own checking status, which can differ from the
                // team status used for filtering and for the gap column.
                if (OkStatus(result.LegResult.Person.CheckingStatus))
                {
                    stime = Utilities.GetTime(result.LegResult.Person.ResultTime, timingAccuracy, false);
                }
                else
                {
                    stime = handler.GetPersonStatusText(result.LegResult.Person.CheckingStatus, 0);
                }
                pos[5] = new ColumnPrinter(stime, layout[6][0], layout[6][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 6, stime);

                // Position Leg
                string sposLeg = Utilities.FormatPosition(result.LegResult.LegPosition, "-");
                pos[6] = new ColumnPrinter(sposLeg, layout[7][0], layout[7][1], 1, StringAlignment.Far, printMedia);
                htmlLine += Utilities.HtmlFormat(layoutHtml, 7, sposLeg);

                // Print line
                handler.AddPrintObject(new StyleMultiColumnPrintObject(pos, false, bold));

                fileOutput += filePrinter.Write(htmlLine, bold);
                bold = !bold;
                lineCount++;
            }

            return fileOutput;
        }


        /// <summary>
        /// Only statuses 1 and 4 count as having a valid time; every other value, including 0 and
        /// 5, does not.
        /// </summary>
        private static bool OkStatus(int checkingStatus)
        {
            if (checkingStatus == 1 || checkingStatus == 4)
                return true;

            return false;
        }

        /// <summary>
        /// Turns the legs text into leg numbers for one category. A single number of 0 or less
        /// means all legs from 1 to the leg count. A number from 1 up to the leg count means just
        /// that leg. A larger number gives an empty list.
        /// </summary>
        private static List<int> ParseLegs(string legs, CategoryPrints category)
        {
            List<int> legsToPrint = new List<int>();

            try
            {
                int numberOfLegs = category.GetLegCount();
                int leg = 0;
                if (int.TryParse(legs, out leg))
                {
                    // Assume selection
                    if (leg <= 0)
                    {
                        // Print all
                        for (int i = 1; i <= numberOfLegs; i++)
                            legsToPrint.Add(i);
                    }
                    else if (leg <= numberOfLegs)
                    {
                        legsToPrint.Add(leg);
                    }
                }
                else
                {
                    // Any text that is not one integer is read as a comma-separated list, with no
                    // range check. For example, "2,3" gives legs 2 and 3, and "2,x" throws inside
                    // the try, so the result is empty.
                    string[] plegs = legs.Split(',');
                    if (plegs != null && plegs.Length > 0)
                    {
                        foreach (var pleg in plegs)
                        {
                            legsToPrint.Add(int.Parse(pleg));
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including null legs text reaching Split, yields an empty list, so
                // the caller prints nothing for that category rather than failing.
                legsToPrint = new List<int>();
            }

            return legsToPrint;
        }
    }
}
