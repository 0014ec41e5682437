/*
 * Builds relay leg reports for the print handler and for a file at the same time. For each
 * category that has competitors, the chosen legs are parsed, and each leg becomes a bold category
 * header, a leg title with an optional course length, and a table of rows. Rows come from the
 * category's team leg results. They are laid out either per runner (leg place, CompNo, name, time,
 * gap, club) or per team at the changeover (place in change, CompNo, club, time or gap to the best
 * team, runner, runner time, leg place). Every row goes out twice: as a column print object and as
 * an HTML-formatted file line, both with the same alternating flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ObriRio.CalculationManager.Relay;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;

namespace ObriRio.PrintingEngine
{
    public class RelayLegResultsPrinter
    {
        /// <summary>
        /// The file printer returned by FilePrinter.Create decides whether anything happens; with
        /// null the method returns and fileOutput stays empty. Any exception raised while sections
        /// are built, such as a layout key missing from handler.PrintLayouts, is caught below. The
        /// file is then closed with Close(true) and the exception is not rethrown.
        /// </summary>
        public static void Print(CategoryPrints[] catsToPrint, Competition competition, IPrintHandler handler,
                                 bool resultsByTeam, ILogProvider log, string filePath, bool requireNewPage,
                                 bool includeNotStarted, bool longClubNames, bool firstNameFirst, bool removeHtmlTags,
                                 string legs, out string fileOutput)
        {
            fileOutput = "";
        
            PrintMedias media = handler.PrintMedia;

            // Page heading
            string pageHeading = handler.GetString("LEG_TIMES.Text");
            // The same flag later picks PrintResultsByTeam over PrintResultsByPerson and is also
            // passed to GetTeamLegResults.
            if (resultsByTeam)
            {
                pageHeading = handler.GetString("SITUATION_IN_CHANGE_OVER.Text");
            } 

            // The heading must be settled before this call, because the file printer is created
            // with it.
            FilePrinter fp = FilePrinter.Create(filePath, pageHeading, handler, removeHtmlTags);
            int accuracy = (int)competition.GetTimingAccuracy();
            
            if (fp == null)
            {
                return;
            }
            
            try
            {
                // The page header puts the competition header text in the 0–70 span and the clock
                // time, read once when printing starts, right-aligned in the 70–100 span.
                PrintElement compName = new PrintElement(null);
                string compNameText = PrintHandler.FormatPrintHeader(competition); 
                compName.AddText(compNameText, 0, 70);

                string compDateText = String.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                compName.AddText(compDateText, StringAlignment.Far, 70, 100);

                // The handler header, the file header and the category links are all written
                // before any section, so the links come ahead of every category title.
                handler.SetHeader(compName);
                fp.WriteHeader(competition);

                fp.WriteCategoryLinks(catsToPrint);

                // pageNumber advances only for categories that are actually written. firstPage
                // tracks whether any section header has been added in the whole report, not just
                // in this category.
                int pageNumber = 1;
                bool firstPage = true;
                foreach (CategoryPrints category in catsToPrint)
                {
                    // A category whose TotalCount is below 1 adds nothing and uses up no page
                    // number.
                    if (category.TotalCount >= 1)
                    {
                        // If ParseLegs returns an empty list, for example for an unreadable leg
                        // string, this category produces no output at all.
                        List<int> allLegs = ParseLegs(legs, category);

                        bool firstLeg = true;
                        foreach (int leg in allLegs)
                        {
                            // The very first section of the report never asks for a new page. With
                            // requireNewPage set, every later section does, so each leg of each
                            // category starts its own page.
                            BoldHeaderPrintObject sectionStart = new BoldHeaderPrintObject(category.Name, false, handler.PrintMedia, !firstPage && requireNewPage);
                            firstPage = false;
                            handler.AddPrintObject(sectionStart);
                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                            // Each print object added after the bold header is matched by one
                            // IncreaseSamePageCount call, and the row count is added in one step
                            // further down.
                            sectionStart.IncreaseSamePageCount();
                            
                            // The file title and page number are written once per category, at its
                            // first leg only.
                            if (firstLeg)
                            {
                                fileOutput = fp.WriteTitle(category.Name, pageNumber);
                                pageNumber++;
                                firstLeg = false;
                            }

                            // The length text is appended only when the leg length is positive.
                            // For example, leg 2 with 6.4 gives the LEG_NUMBER text for 2 followed
                            // by the CHANGE_OVER2 text formatted with 6.4, while a length of 0
                            // leaves only the leg number.
                            string legTitle = string.Format(handler.GetString("LEG_NUMBER.Text"), leg);
                            double legLength = category.GetCourseLengthOfLeg(leg);
                            if (legLength > 0)
                            {
                                legTitle +=  string.Format(handler.GetString("CHANGE_OVER2.Text"), legLength);
                            }
                            handler.AddPrintObject(new HeaderPrintObject(legTitle, false, 5, 100, handler.PrintMedia));
                            sectionStart.IncreaseSamePageCount();
                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                            sectionStart.IncreaseSamePageCount();


                            fileOutput = fp.WriteBold(legTitle);

                            // The rows of each leg sit inside an HTML pre section, which is closed
                            // only after the trailing empty line.
                            fp.StartHtmlPreSection();
                            int printCount;
                            if (resultsByTeam)
                            {
                                fileOutput += PrintResultsByTeam(category.GetTeamLegResults(leg, resultsByTeam), handler, media, fp, accuracy,
                                  includeNotStarted,
                                  longClubNames, firstNameFirst, out printCount);
                            }
                            else
                            {
                                fileOutput += PrintResultsByPerson(category.GetTeamLegResults(leg, resultsByTeam), handler, media, fp, accuracy, includeNotStarted,
                                                  longClubNames, firstNameFirst, out printCount);
                            }
                            // printCount is the number of rows actually printed after status
                            // filtering, not the number of results fetched.
                            sectionStart.IncreaseSamePageCount(printCount);

                            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
                            sectionStart.IncreaseSamePageCount();
                            fileOutput += fp.AddEmptyLine();

                            fp.EndHtmlPreSection();
                        }
                    }
                }          

                // Close(false) is reached only when every category has been written; the catch
                // path uses Close(true).
                fp.Close(false);

            }
            catch (Exception e)
            {
                fp.Close(true);
            }

          

        }

        /// <summary>
        /// Both layouts are looked up by printer name plus handler.LanguageCode and map column
        /// numbers 1–6 to an int array. Its first two entries are passed as the ColumnPrinter
        /// placement, and the same column number selects the HTML piece. A missing key throws
        /// KeyNotFoundException, which Print catches. The rows follow the order of the result list.
        /// </summary>
        private static string PrintResultsByPerson(List<TeamLegResult> results, IPrintHandler handler, PrintMedias printMedia, 
                                                    FilePrinter filePrinter, int timingAccuracy,
                                                    bool includeNotStarted, bool longClubNames,
                                                    bool firstNameFirst, out int lineCount)
        {
            string fileOutput = "";
            
            Dictionary<int, int[]> personLayout = handler.PrintLayouts["EPersonLegResultsPrinter_" + handler.LanguageCode];
            Dictionary<int, int[]> htmlLayout = handler.PrintLayouts["EPersonLegResultsPrinterHtml_" + handler.LanguageCode];

            lineCount = 0;
            bool isFirstLine = true;
            foreach (TeamLegResult result in results)
            {
                // Runners with status 0 are never printed. Status 5 is printed only when
                // includeNotStarted is set.
                if (result.LegResult.Person.CheckingStatus == 0)
                {
                    continue;
                }

                if ((result.LegResult.Person.CheckingStatus == 5) && (!includeNotStarted))
                {
                    continue;
                }
                                                
                string printLine0 = "";
                // Each of the six columns is built once as a ColumnPrinter for the handler and
                // once as an HtmlFormat piece for the file line.
                ColumnPrinter[] temp = new ColumnPrinter[6];
                
                string place = Utilities.FormatPosition(result.LegResult.LegPosition, "- ");
                temp[0] = new ColumnPrinter(place, personLayout[1][0], personLayout[1][1],
                    1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 1, place);


                // A CompNo of 0 or less leaves the column empty rather than showing 0.
                string compNo = "";
                if (result.Team.CompNo > 0)
                {
                    compNo = result.Team.CompNo.ToString();
                }
                temp[1] = new ColumnPrinter(compNo, personLayout[2][0], personLayout[2][1],
                    1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 2, compNo);


                string name = result.LegResult.Person.Name;
                if (firstNameFirst)
                {
                    name = Utilities.FirstNameFirst(name);
                }

                temp[2] = new ColumnPrinter(name, personLayout[3][0], personLayout[3][1],
                                1, StringAlignment.Near, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 3, name);


                string time = "";
                // A time is shown only for status 1 or 4, as decided by OkStatus; every other
                // status is shown as the handler's status text.
                if (OkStatus(result.LegResult.Person.CheckingStatus))
                {
                    time = Utilities.GetTime(result.LegResult.Person.ResultTime, timingAccuracy, false);
                }
                else
                {
                    time = handler.GetPersonStatusText(result.LegResult.Person.CheckingStatus, 0);
                }

                temp[3] = new ColumnPrinter(time, personLayout[4][0], personLayout[4][1],
                             1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 4, time);

                string behindLeader = Utilities.FormatBehindLeader(result.LegResult.BehindLeader, timingAccuracy);

                temp[4] = new ColumnPrinter(behindLeader, personLayout[5][0], personLayout[5][1],
                                 1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 5, behindLeader);

                // The club text is the short or long club name, with TeamNo appended when it is
                // positive. For example, club "ABC" with team 2 gives "ABC 2", and with team 0 it
                // stays "ABC".
                string club = result.Team.ClubName;
                if (longClubNames)
                {
                    club = handler.GetLongClubName(result.Team.ClubName, false);
                }

                if (result.Team.TeamNo > 0)
                {
                    club += " " + result.Team.TeamNo.ToString();
                }

                temp[5] = new ColumnPrinter(club, personLayout[6][0], personLayout[6][1],
                                1, StringAlignment.Near, printMedia);
                // The club column uses the HtmlFormat overload that also receives longClubNames
                // and 20.
                printLine0 += Utilities.HtmlFormat(htmlLayout, 6, club, longClubNames, 20);
                
                
                // isFirstLine starts true and flips after every printed row, so rows 1, 3, 5 pass
                // true and rows 2, 4 pass false, identically to the handler and to the file.
                handler.AddPrintObject(new StyleMultiColumnPrintObject(temp, false, isFirstLine));
                fileOutput += filePrinter.Write(printLine0, isFirstLine);
                isFirstLine = !isFirstLine;
                lineCount++;
            }
           
            return fileOutput;
        }


        /// <summary>
        /// Team version with seven columns. Rows are filtered on the team-level Status rather than
        /// on the runner's CheckingStatus, while the runner columns still use the leg runner's own
        /// status.
        /// </summary>
        private static string PrintResultsByTeam(List<TeamLegResult> results, IPrintHandler handler, PrintMedias printMedia,
                                                    FilePrinter filePrinter, int timingAccuracy, 
                                                    bool includeNotStarted, bool longClubNames,
                                                    bool firstNameFirst, out int lineCount)
        {
            string fileOutput = "";

            Dictionary<int, int[]> teamLayout = handler.PrintLayouts["ETeamLegResultsPrinter_" + handler.LanguageCode];
            Dictionary<int, int[]> htmlLayout = handler.PrintLayouts["ETeamLegResultsPrinterHtml_" + handler.LanguageCode];

            lineCount = 0;
            bool isFirstLine = true;
            bool firstTime = true;
            foreach (TeamLegResult result in results)
            {
                if ((result.Status == 5) && !includeNotStarted)
                {
                    continue;
                }

                if (result.Status == 0)
                {
                    continue;
                }
                                                
                string printLine0 = "";

                ColumnPrinter[] temp = new ColumnPrinter[7];

                // Column 1 is the team's place at the changeover, unlike the per-runner table,
                // which uses the leg place.
                string place = Utilities.FormatPosition(result.LegResult.PositionInChange, "- ");

                temp[0] = new ColumnPrinter(place, teamLayout[1][0], teamLayout[1][1],
                    1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 1, place);

                string compNo = "";
                if (result.Team.CompNo > 0)
                {
                    compNo = result.Team.CompNo.ToString();
                }
                temp[1] = new ColumnPrinter(compNo, teamLayout[2][0], teamLayout[2][1], 
                    1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 2, compNo);

                string club = result.Team.ClubName;
                if (longClubNames)
                {
                    club = handler.GetLongClubName(result.Team.ClubName, false);
                }

                if (result.Team.TeamNo > 0)
                {
                    club += " " + result.Team.TeamNo.ToString();
                }

                temp[2] = new ColumnPrinter(club, teamLayout[3][0], teamLayout[3][1], 
                    1, StringAlignment.Near, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 3, club, longClubNames, 20);
                
                
                string time = "";
                // firstTime is cleared only by the first row whose team status is OK, so that row
                // shows the absolute TimeInChange and every later OK row shows BehindBestTeam as a
                // gap. A non-OK row printed before it does not use up the absolute time.
                if (OkStatus(result.Status))
                {
                    if (firstTime)
                    {
                        time = Utilities.GetTime(result.LegResult.TimeInChange, timingAccuracy, false);
                        firstTime = false;
                    }
                    else
                    {
                        time = Utilities.FormatBehindLeader(result.BehindBestTeam, timingAccuracy);
                    }
                }
                else
                {
                    time = handler.GetPersonStatusText(result.Status, 0);
                }

                temp[3] = new ColumnPrinter(time, teamLayout[4][0], teamLayout[4][1],
                                1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 4, time);


                // Columns 5–7 describe the runner of this leg: name, own leg time or status text,
                // and leg place.
                string name = result.LegResult.Person.Name;
                if (firstNameFirst)
                {
                    name = Utilities.FirstNameFirst(name);
                }

                temp[4] = new ColumnPrinter(name, teamLayout[5][0], teamLayout[5][1],
                                1, StringAlignment.Near, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 5, name);


                time = "";
                if (OkStatus(result.LegResult.Person.CheckingStatus))
                {
                    time = Utilities.GetTime(result.LegResult.Person.ResultTime, timingAccuracy, false);
                }
                else
                {
                   time = handler.GetPersonStatusText(result.LegResult.Person.CheckingStatus, 0);
                }

                temp[5] = new ColumnPrinter(time, teamLayout[6][0], teamLayout[6][1],
                             1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 6, time);

                // The leg place column passes "-" without the trailing space used for the
                // changeover place in column 1.
                place = Utilities.FormatPosition(result.LegResult.LegPosition, "-");

                temp[6] = new ColumnPrinter(place, teamLayout[7][0], teamLayout[7][1],
                             1, StringAlignment.Far, printMedia);
                printLine0 += Utilities.HtmlFormat(htmlLayout, 7, place);

                handler.AddPrintObject(new StyleMultiColumnPrintObject(temp, false, isFirstLine));
                fileOutput += filePrinter.Write(printLine0, isFirstLine);
                isFirstLine = !isFirstLine;

                lineCount++;
            }
           
            return fileOutput;
        }

        /// <summary>
        /// Only codes 1 and 4 count as having a time; every other code, including 0 and 5, is shown
        /// as status text by the callers.
        /// </summary>
        private static bool OkStatus(int checkingStatus)
        {
            if ((checkingStatus == 1)
              || (checkingStatus == 4))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A single integer of 0 or less selects every leg from 1 to GetLegCount that HasLegResults
        /// reports. For example, "0" with four legs, of which 1–3 have results, gives [1, 2, 3]. A
        /// single integer within 1..legCount selects just that leg, and a larger one gives an empty
        /// list. Anything else is read as a comma list: "1,3" gives [1, 3]. Any part that int.Parse
        /// rejects, such as an empty part from a trailing comma, or a null string, throws, and the
        /// catch turns the whole result into an empty list.
        /// </summary>
        private static List<int> ParseLegs(string legs, CategoryPrints category)
        {
            List<int> legNumbers = new List<int>();

            try
            {
                int legCount = category.GetLegCount();
                int parseLeg = 0;
                if (int.TryParse(legs, out parseLeg))
                {
                    if (parseLeg <= 0)
                    {
                        for (int i = 1; i <= legCount; i++)
                        {
                            if (category.HasLegResults(i))
                            {
                                legNumbers.Add(i);
                            }
                        }
                    }
                    else if (parseLeg <= legCount)
                    {
                        legNumbers.Add(parseLeg);
                    }
                 
                }
                else
                {
                    string[] delimLegs = legs.Split(new char[] { ',' });
                    if ((delimLegs != null) && (delimLegs.Length > 0))
                    {
                        foreach (string numberStr in delimLegs)
                        {
                            legNumbers.Add(int.Parse(numberStr));
                        }
                    }
                }
            }
            catch
            {
                legNumbers = new List<int>();
            }

            return legNumbers;
        }

    }
}
