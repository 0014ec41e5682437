/*
 * Builds a punch-data printout for one competitor through an IPrintHandler, as a fixed 81-row
 * page. PrintPunchData adds header blocks, a result summary and a split-time table, then fills the
 * remaining rows with a results list. PrintResults and PrintPunchDataResults print that list:
 * first the leaders, then a window around the competitor. All three pass a shared row counter, the
 * current position, the leader's time and a stripe toggle by ref, so each printed row uses up the
 * same page budget. For relay entries, the results list is handed to PrintRelayResults instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;
using ObriRio.PrintingEngine;
using ObriRio.CalculationManager.Relay;

namespace ObriRio.PrintingEngine
{
    public partial class PunchDataPrinter
    {
        /// <summary>
        /// Adds print objects to handler in page order and returns as soon as the row budget of 81
        /// is used up. usedRows counts every object added, so each block adds 1 or 2 to it. When cp
        /// is null, only the headers, punch summary and split table are printed and there is no
        /// category ranking. A non-null relayPerson switches the layout to relay mode. allData
        /// chooses between the full split table and a compact one.
        /// </summary>
        public static void PrintPunchData(Person competitor, Results[] results, int timingType, string category, string course, SortedList<int, Controlpoint> controlpoints, Competition comp, CategoryPrints cp, Controlpoint[] allControlpoints, bool includeOutsidersInResults, bool allData, IPrintHandler handler, Dictionary<Controlpoint, bool> controlpointInfos, RelayPerson relayPerson)
        {
            // Rows already used on the page. It is compared against 81 after each table row and
            // separator.
            int usedRows = 0;            
            // Competition line; the date uses the current culture's short date format.
            string topText = comp.Name + " " + comp.Place + " " + comp.CompetitionDate.ToShortDateString();
            handler.AddPrintObject(new HeaderPrintObject(topText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            // Each header is followed by an empty row, so each header block uses two rows.
            usedRows += 2;

            bool relay = false;
            string competitorNumber = "";
            string personInfo = "";
            // Without a relay entry, the person line shows category, competitor number, name, card
            // number and course. A competitor number of 0 or below is left as an empty string
            // between the separators.
            if (relayPerson == null)
            {
                if (competitor.CompNo > 0)
                {
                    competitorNumber = competitor.CompNo.ToString();
                }
                personInfo = category + "  " + competitorNumber + "  " + competitor.Name + "  " + competitor.CardNo + "  " + course;
            }
            else//relay
            {
                // The relay line shows the team's club name, a team number when it is positive,
                // and the leg number from relayPerson.Leg.
                relay = true;
                string team = relayPerson.Team.ClubName;
                if (relayPerson.Team.TeamNo > 0)
                {
                    team += (" " + relayPerson.Team.TeamNo.ToString());
                }
                if (relayPerson.Team.CompNo > 0)
                {
                    competitorNumber = relayPerson.Team.CompNo.ToString();
                }
                personInfo = competitor.CardNo + "  " + competitor.Name + "     " + competitorNumber + " " + team + "     " + handler.GetString("LEG.Text") + ": " + relayPerson.Leg.LegNo;
            }
            handler.AddPrintObject(new HeaderPrintObject(personInfo, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            usedRows += 2;
            
            // For these two statuses, only the competition and person lines are printed; there is
            // no summary, split table or results list.
            if (competitor.CheckingStatus == (int)Person.EntryNotMYControl.NotStarted || competitor.CheckingStatus == (int)Person.EntryNotMYControl.ResultIgnored)
            {                
                return;
            }

            //punches
            TimeSpan minimumPunchingTime, maximumPunchingTime, averagePunchingTime, punchingFrequency;
            // The punching statistics line appears only when GetPunchingTimes reports success. Its
            // four time spans fill the placeholders of the localized PUNCH_DATA_SUMMARY format, in
            // order.
            if (CalculationsHandler.GetPunchingTimes(competitor, results, timingType, out minimumPunchingTime, out maximumPunchingTime, out averagePunchingTime, out punchingFrequency, handler.TimingAccuracy))
            {
                string punchSummary = string.Format(handler.GetString("PUNCH_DATA_SUMMARY.Text"), Utilities.GetTime(minimumPunchingTime, (int)handler.TimingAccuracy), Utilities.GetTime(maximumPunchingTime, (int)handler.TimingAccuracy), Utilities.GetTime(averagePunchingTime, (int)handler.TimingAccuracy), Utilities.GetTime(punchingFrequency, (int)handler.TimingAccuracy));
                handler.AddPrintObject(new HeaderPrintObject(punchSummary, false, 0, 100, PrintMedias.EPrinter));
                handler.AddPrintObject(new EmptyPrintObject());
                usedRows += 2;
            }
            
            int position = -1;
            string summarytext = "";
            // Only these two statuses have a meaningful result time. Any other status prints the
            // handler's status text in place of the time.
            if (competitor.CheckingStatus == (int)Person.EntryNotMYControl.Ok || competitor.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal)
            {
                string competitorTime = Utilities.GetTime(competitor.ResultTime, (int)handler.TimingAccuracy, false);
                summarytext = handler.GetString("RESULT.Text") + " : " + competitorTime;
                if (competitor.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal)
                {
                    summarytext += " (" + handler.GetString("DISQUALIFICATION_PROPOSAL_SHORT.Text") + ") ";
                }
                if (competitor.PenaltyCount > 0)
                {
                    // Here PenaltyCount is formatted directly as a number of seconds, whereas the
                    // results list divides it by cp.Penalty.
                    summarytext += "  " + handler.GetString("PENALTY.Text") + " : " + Utilities.GetTimeFromSeconds(competitor.PenaltyCount, false, false);
                }												
            }
            else
            {
                summarytext = handler.GetString("RESULT.Text") + " : " + handler.GetPersonStatusText(competitor);                
            }            
            
            // The category statistics below need cp. In relay mode, the personal position and
            // explanation are skipped, but the finished count and min/km are still added.
            if (cp != null)
            {
                if (!relay)
                {
                    // Returns a value that is positive only when the competitor has a position.
                    // Otherwise the text stays "-" unless the outsider branch below gives one.
                    position = cp.GetPersonPosition(competitor, includeOutsidersInResults);
                    string positionText = "-";
                    if (position > 0)
                    {
                        positionText = position.ToString() + ".";
                    }
                    else if (competitor.Outsider > 0 && !includeOutsidersInResults)
                    {
                        // An outsider who is excluded from the ranking is shown with the place
                        // they would have taken, in parentheses, for example "(4.)".
                        int wouldHaveBeenPosition = cp.GetWouldHaveBeenPositionForOutsider(competitor);
                        if (wouldHaveBeenPosition > 0)
                        {
                            positionText = "(" + wouldHaveBeenPosition.ToString() + ".)";
                        }
                    }
                    // The position is added only for the two timed statuses. Otherwise a non-blank
                    // checking description is added as the explanation.
                    if (competitor.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal || competitor.CheckingStatus == (int)Person.EntryNotMYControl.Ok)
                    {
                        summarytext += ("   " + handler.GetString("POSITION.Text") + " : " + positionText);
                    }
                    else if (competitor.CheckingDescription.Trim().Length > 0)
                    {
                        summarytext += ("  " + handler.GetString("EXPLANATION.Text") + " : " + competitor.CheckingDescription);
                    }
                }
                
                // Fills the localized FINISHED_COUNT format with the finished count, then the
                // total count, from cp.
                summarytext += ("   " + string.Format(handler.GetString("FINISHED_COUNT.Text"), cp.FinishedCount, cp.TotalCount));

                // min/km is added only when the course has a positive length. That also keeps the
                // division below away from zero.
                double length = cp.GetCourseLength(competitor);
                if (length > 0)
                {
                    // ResultTime is held in handler.TimingAccuracy units and is converted to whole
                    // seconds before the pace is computed.
                    int seconds = CalculationsHandler.ConvertTime(competitor.ResultTime, handler.TimingAccuracy, Competition.TimingAccuracy.Seconds);
                    // Minutes divided by kilometres. For example, 2700 s is 45 min; over 7.5 km
                    // that gives 6.0, which becomes a 6-minute TimeSpan.
                    double minKm = TimeSpan.FromSeconds(seconds).TotalMinutes / length;                    
                    TimeSpan minKmSpan = TimeSpan.FromMinutes(minKm);
                    string minKmText = Utilities.GetTimeFromTimeSpan(minKmSpan, false);
                    summarytext += ("   " + "min/km : " + minKmText);
                }
            }
            
            if (cp != null && !relay)
            {
                // Uses the computer clock at print time, so the same competitor can get different
                // output on a later print.
                TimeSpan currentTime = DateTime.Now.TimeOfDay;
                // Asks cp for the best result still possible from competitors not yet finished,
                // using the competition start time and the current time. A value of 0 or below
                // means there is none, and the line is skipped.
                int upcomingBestResult = cp.GetBestPossibleUpcomingTime(comp.StartTime, currentTime, includeOutsidersInResults);
                if (upcomingBestResult > 0)
                {
                    // The position that time would take in the category. The clock time at print
                    // is added to the message so the estimate has a reference point.
                    int positionInUpcoming = cp.GetPositionForTime(upcomingBestResult, true, includeOutsidersInResults);
                    summarytext += ("   " + string.Format(handler.GetString("BEST_UPCOMING_TIME_POSITION.Text"), positionInUpcoming, Utilities.GetTime(upcomingBestResult, (int)handler.TimingAccuracy, false), Utilities.GetTimeFromTimeSpan(currentTime, true)));
                }
            }

            handler.AddPrintObject(new HeaderPrintObject(summarytext, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            usedRows += 2;
            
            List<List<string>> table;
            // The last argument is !allData, so the compact layout asks for the reduced table.
            // Rows come back as lists of strings that the loop below reads by fixed index.
            if (CalculationsHandler.GetSplitTimesTable(results, controlpoints, allControlpoints, out table, handler.TimingAccuracy, controlpointInfos, false, !allData))
            {
                int[] splitPositions = null;
                int[] winnerInfoSplitPositions = null;
                int[] winnerInfoLosts = null;
                int[] totalPositions = null;
                int[] totalLosts = null;
                if (cp != null)
                {
                    // Split positions must be prepared before GetSplits is read for this
                    // competitor.
                    cp.PrepareSplitTimes(false, includeOutsidersInResults);
                    // When GetSplits fails, both split-position arrays are cleared, so those
                    // columns print blank in the rows below.
                    if (!cp.GetSplits(competitor, out winnerInfoSplitPositions, out splitPositions, out totalPositions, out totalPositions, out winnerInfoLosts, out totalLosts))
                    {
                        splitPositions = null;
                        winnerInfoSplitPositions = null;
                    }
                }

                // Header row. Its column ranges must match the ranges used for the data rows
                // below, in each of the three layouts: no category, allData, or compact.
                ColumnPrinter[] col = new ColumnPrinter[6];
                if (cp == null)
                {
                    col[0] = new ColumnPrinter("", 0, 6, 1, StringAlignment.Far, PrintMedias.EPrinter);
                    col[1] = new ColumnPrinter(handler.GetString("COLUMN_PUNCHCODES.Text"), 8, 27, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    col[2] = new ColumnPrinter(handler.GetString("COLUMN_PUNCHED_CODE.Text"), 28, 42, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    col[3] = new ColumnPrinter(handler.GetString("COLUMN_PUNCH_TIME.Text"), 43, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    col[4] = new ColumnPrinter(handler.GetString("COLUMN_SPLIT_TIME.Text"), 59, 72, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    col[5] = new ColumnPrinter(handler.GetString("COLUMN_TOTAL_TIME.Text"), 73, 87, 1, StringAlignment.Near, PrintMedias.EPrinter);
                }
                else
                {
                    if (allData)
                    {
                        col[0] = new ColumnPrinter("", 4, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[1] = new ColumnPrinter(handler.GetString("CONTROL.Text"), 10, 20, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[2] = new ColumnPrinter(handler.GetString("PUNCH.Text"), 20, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[3] = new ColumnPrinter(handler.GetString("COLUMN_PUNCH_TIME.Text"), 31, 41, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[4] = new ColumnPrinter(handler.GetString("COLUMN_SPLIT_TIME.Text"), 41, 50, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[5] = new ColumnPrinter(handler.GetString("COLUMN_TOTAL_TIME.Text"), 64, 75, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else
                    {
                        // In the compact layout, the control column is followed by two empty
                        // narrow columns, and the split time moves to 26–35. The position and loss
                        // columns then move to 35–45 in the data rows.
                        col[0] = new ColumnPrinter("", 4, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[1] = new ColumnPrinter(handler.GetString("CONTROL.Text"), 10, 20, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[2] = new ColumnPrinter("", 20, 22, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[3] = new ColumnPrinter("", 22, 25, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[4] = new ColumnPrinter(handler.GetString("COLUMN_SPLIT_TIME.Text"), 26, 35, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[5] = new ColumnPrinter(handler.GetString("COLUMN_TOTAL_TIME.Text"), 64, 75, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                }
                handler.AddPrintObject(new MultiColumnPrintObject(col));
                usedRows++;

                // Alternates between 0 and 1 so that every second table row gets the striped
                // StyleMultiColumnPrintObject.
                int toggleBinaryTime = 0;

                for (int row = 0; row < table.Count; row++)
                {
                    List<string> str = table[row];
                    // In compact mode, rows whose second cell is "0" or "250" are skipped. Skipped
                    // rows do not use up the row budget.
                    if (!allData && (str[1] == "0" || str[1] == "250"))
                    {
                        continue;
                    }
                    // Eleven slots. Slots 5, 6, 8 and 9 hold split position, loss, second split
                    // position and second loss. Slot 7 is total time and slot 10 is status.
                    col = new ColumnPrinter[11];
                    if (cp == null)
                    {
                        col[0] = new ColumnPrinter(str[0], 0, 6, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[1] = new ColumnPrinter(str[1], 8, 27, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[2] = new ColumnPrinter(str[2], 28, 42, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[3] = new ColumnPrinter(str[3], 43, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        col[4] = new ColumnPrinter(str[4], 59, 72, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else
                    {
                        // With a category, the control column shows str[7]. In full mode the punch
                        // column shows str[8]. Without a category, str[1] to str[4] are shown
                        // directly.
                        col[0] = new ColumnPrinter(str[0], 4, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[1] = new ColumnPrinter(str[7], 10, 20, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        if (allData)
                        {
                            col[2] = new ColumnPrinter(str[8], 20, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            col[3] = new ColumnPrinter(str[3], 31, 41, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            col[4] = new ColumnPrinter(str[4], 41, 50, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }
                        else
                        {
                            col[2] = new ColumnPrinter("", 20, 22, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            col[3] = new ColumnPrinter("", 22, 25, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            col[4] = new ColumnPrinter(str[4], 26, 35, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }                        
                    }

                    // Rows with no row number ("-" or "0"), the last table row, and all rows
                    // without a category get blank position and loss cells.
                    if (cp == null || str[0] == "-" || str[0] == "0" || row == (table.Count - 1))
                    {
                        col[5] = new ColumnPrinter("", 50, 53, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[6] = new ColumnPrinter("", 53, 60, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[8] = new ColumnPrinter("", 75, 78, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        col[9] = new ColumnPrinter("", 78, 87, 1, StringAlignment.Far, PrintMedias.EPrinter);
                    }
                    else
                    {
                        int number = -1;
                        // The row number is 1-based and indexes the split arrays at number - 1.
                        // For example, str[0] = "3" reads splitPositions[2].
                        int.TryParse(str[0], out number);
                        // A position is shown only when it is positive. Its cell sits at 50–53 in
                        // full mode and 35–38 in compact mode.
                        if (number > -1 && splitPositions != null && splitPositions[number - 1] > 0)
                        {
                            if (allData)
                            {
                                col[5] = new ColumnPrinter(splitPositions[number - 1].ToString() + ".", 50, 53, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                            else
                            {
                                col[5] = new ColumnPrinter(splitPositions[number - 1].ToString() + ".", 35, 38, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                        }
                        else
                        {
                            if (allData)
                            {
                                col[5] = new ColumnPrinter("", 50, 53, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                            else
                            {
                                col[5] = new ColumnPrinter("", 35, 38, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                        }

                        
                        // The loss appears as "+time" only when it is positive.
                        if (number > -1 && totalLosts != null && totalLosts[number-1] > 0)
                        {
                            if (allData)
                            {
                                col[6] = new ColumnPrinter("+" + Utilities.GetTime(totalLosts[number - 1], (int)handler.TimingAccuracy, false), 53, 60, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                            else
                            {
                                col[6] = new ColumnPrinter("+" + Utilities.GetTime(totalLosts[number - 1], (int)handler.TimingAccuracy, false), 38, 45, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                        }
                        else
                        {
                            if (allData)
                            {
                                col[6] = new ColumnPrinter("", 53, 60, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                            else
                            {
                                col[6] = new ColumnPrinter("", 38, 45, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                        }

                        // The second position and loss pair always use columns 75–87, whichever
                        // layout is active.
                        if (number > -1 && winnerInfoSplitPositions != null && winnerInfoSplitPositions[number - 1] > 0)
                        {
                            col[8] = new ColumnPrinter(winnerInfoSplitPositions[number - 1].ToString() + ".", 75, 78, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                        else
                        {
                            col[8] = new ColumnPrinter("", 75, 78, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }

                        if (number > -1 && winnerInfoLosts != null && winnerInfoLosts[number - 1] > 0)
                        {
                            col[9] = new ColumnPrinter("+" + Utilities.GetTime(winnerInfoLosts[number - 1], (int)handler.TimingAccuracy, false), 78, 87, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                        else
                        {
                            col[9] = new ColumnPrinter("", 78, 87, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                    }

                    // The total-time column position follows the header layout: 73–87 without a
                    // category and 64–75 with one.
                    if (cp == null)
                    {
                        col[7] = new ColumnPrinter(str[5], 73, 87, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else
                    {
                        col[7] = new ColumnPrinter(str[5], 64, 75, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }



                    // The status column starts at 89 with a category and at 88 without one.
                    int statusPosition = 89;
                    if (cp == null)
                    {
                        statusPosition = 88;
                    }
                    // str[6] holds a status code: "0" and "1" print nothing, except that "1"
                    // prints "OK" when there is no category. "2" prints the localized extra text,
                    // and any other value prints the localized missing text.
                    if (str[6] == "0")
                    {
                        col[10] = new ColumnPrinter("", statusPosition, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else if (str[6] == "1")
                    {
                        if (cp == null)
                        {
                            col[10] = new ColumnPrinter("OK", statusPosition, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }
                        else
                        {
                            col[10] = new ColumnPrinter("", statusPosition, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }
                    }
                    else if (str[6] == "2")
                    {
                        col[10] = new ColumnPrinter(handler.GetString("EXTRA.Text"), statusPosition, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else
                    {
                        col[10] = new ColumnPrinter(handler.GetString("MISSING.Text"), statusPosition, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }

                    // The first row is plain and the next is striped (false, true), alternating
                    // for the rest of the table.
                    if (toggleBinaryTime < 1)
                    {
                        handler.AddPrintObject(new MultiColumnPrintObject(col));
                        toggleBinaryTime = 1;
                    }
                    else
                    {
                        handler.AddPrintObject(new StyleMultiColumnPrintObject(col, false, true));
                        toggleBinaryTime = 0;
                    }
                    usedRows++;

                    // The page holds 81 rows. Once they are used, nothing more is printed,
                    // including the results list.
                    if (usedRows >= 81)
                    {
                        return;
                    }
                }
            }

            // Without category data there is no ranking to print, so the page ends after the split
            // table.
            if (cp == null)
            {
                return;
            }
            // A separator row before the results list, counted like any other row.
            handler.AddPrintObject(new EmptyPrintObject(true));
            usedRows++;
            if (usedRows >= 81)
            {
                return;
            }

            // One more row is held back from the remainder. For example, usedRows = 30 leaves 81 -
            // 30 - 1 = 50.
            int availableRowsForResults = 81 - usedRows - 1;

            if (relay)
            {
                // Estimates rows per relay list as half the budget minus a heading row. Both lists
                // are printed only when that estimate is at least 3.
                int availableRowsForResultsByLeg = availableRowsForResults/2 - 1;//without headings and empty space row
                if (availableRowsForResultsByLeg >= 3)
                {
                    //results by leg
                    List<TeamLegResult> legResults = cp.GetTeamLegResults(relayPerson.Leg.LegNo, false);
                    // Leg results are printed first, then a separator, then the team standings
                    // after this leg. Each call is passed availableRowsForResults as its own row
                    // budget.
                    PrintRelayResults(legResults, availableRowsForResults, relayPerson, handler, false);
                    handler.AddPrintObject(new EmptyPrintObject(true));
                    
                    //results by team
                    legResults = cp.GetTeamLegResults(relayPerson.Leg.LegNo, true);
                    PrintRelayResults(legResults, availableRowsForResults, relayPerson, handler, true);
                }
            }
            else
            {
                int availableRowsForPrinting = 0;
                // From competition day 2 on, the budget is split between the day's results and the
                // overall results.
                if (Database.CurrentCompetitionDay.CompetitionDay >= 2)
                {
                    // Convert.ToInt32 rounds halves to the even number: 49 rows gives 24.5, which
                    // becomes 24 for the day list and leaves 25 for the overall list; 51 gives
                    // 25.5, which becomes 26 and leaves 25.
                    int add = Convert.ToInt32((double)availableRowsForResults / 2);
                    availableRowsForPrinting = availableRowsForResults - add;
                    availableRowsForResults = add;
                }

                // The day list. usedRows is passed by ref, so the overall list continues from
                // wherever this one stopped.
                PrintResults(cp, ref usedRows, 81, availableRowsForResults, competitor, includeOutsidersInResults, handler);

                //printing of overall results
                if (Database.CurrentCompetitionDay.CompetitionDay >= 2)
                {
                    handler.AddPrintObject(new EmptyPrintObject(true));
                    usedRows++;
                    if (usedRows >= 81)
                    {
                        return;
                    }

                    // The overall list works on a copy, so the combine and re-sort do not change
                    // the cp used above.
                    CategoryPrints completeCp = CategoryPrints.Copy(cp);
                    if (completeCp != null)
                    {
                        // Combines results up to the current day, then sorts the copy by result
                        // time before printing it with the reserved rows.
                        completeCp.CombinobriRio(Database.CurrentCompetitionDay.CompetitionDay, false);
                        completeCp.SortOkByResultsTime(false);
                        PrintResults(completeCp, ref usedRows, 81, availableRowsForPrinting, competitor, includeOutsidersInResults, handler);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the category's OK list in two passes. The first prints the leaders up to position
        /// 3; the second prints a window of at most rowsLeft entries chosen so the competitor is
        /// included where possible. addedRows is shared with the caller and compared against
        /// MAX_ROW_COUNT.
        /// </summary>
        public static void PrintResults(CategoryPrints cp, ref int addedRows, int MAX_ROW_COUNT, int rowsLeft, Person competitor, bool includeOutsidersInResults, IPrintHandler handler)
        {
            // The sort argument is the inverse of includeOutsidersInResults, and the OK list order
            // set here drives every index used below.
            cp.SortOkByResultsTime(!includeOutsidersInResults);

            // Running state shared by both passes through ref: from is the next OK index, pos the
            // position shown, bestTime the leader's time used for the differences, and binary the
            // stripe toggle.
            int from = 0;
            int pos = 1;
            int bestTime = 0;
            int binary = 0;
            bool personPrinted;
            // Leader pass with maxPosition 3. It stops at the first new time whose position would
            // exceed 3, but tied rows are still printed. A false result means the page is full.
            if (!PrintPunchDataResults(ref from, cp.OkCount, 3, cp, out personPrinted, ref addedRows, MAX_ROW_COUNT, competitor, ref pos, ref bestTime, ref binary, includeOutsidersInResults, handler))
            {
                return;
            }

            bool addEmptyRow = false;
            int to;
            // When all remaining entries fit, they are printed without a gap.
            if (rowsLeft >= (cp.OkCount - from))
            {
                to = cp.OkCount;
            }
            else
            {
                // If the competitor has already been printed, is not Ok, or is an outsider, the
                // list simply continues from where the leaders stopped.
                if (personPrinted || competitor.CheckingStatus != (int)Person.EntryNotMYControl.Ok || competitor.Outsider > 0)//when other than ok, correct person position is unknown => just print crrect amount of rows
                {
                    to = from + rowsLeft;
                }
                else
                {
                    // Splits rowsLeft into rows above (half) and below (rest) the competitor, then
                    // takes one from the larger part, or from half on a tie, to leave a row for
                    // the gap. For rowsLeft = 10: 5/5 becomes 4 above and 5 below. For rowsLeft =
                    // 9: 4.5 rounds to 4, giving 4/5, which becomes 4/4.
                    int half = Convert.ToInt32((double)rowsLeft / 2);
                    int rest = rowsLeft - half;
                    if ((rest) > half)
                    {
                        rest--;
                    }
                    else
                    {
                        half--;
                    }

                    // Index relative to from. -1 from IndexOf also makes this negative.
                    int competitorIndex = cp.OK.IndexOf(competitor) - from;
                    if (competitorIndex < 0)//competitor not competed in this leg (for example outsider running along in other legs)
                    {
                        to = from + rowsLeft;
                    }
                    else if (competitorIndex < half)
                    {
                        to = from + rowsLeft;
                    }
                    else if (from + competitorIndex + rest >= cp.OkCount)
                    {
                        // The window would run past the list end, so it is anchored to the last
                        // rowsLeft entries, and the shown position is recalculated for the new
                        // first row.
                        to = cp.OkCount;
                        from = cp.OkCount - rowsLeft;
                        pos = cp.GetPersonPosition(cp.OK[from], includeOutsidersInResults);
                        addEmptyRow = true;
                    }
                    else
                    {
                        // Centered window over OK indexes [from, to). Example: from = 3,
                        // competitor at OK index 20, half = 4, rest = 5 gives from = 16 and to =
                        // 25, so rows 16–24 are printed with the competitor fifth.
                        to = competitorIndex + (from) + rest;
                        from = competitorIndex + (from) - half;
                        pos = cp.GetPersonPosition(cp.OK[from], includeOutsidersInResults);
                        addEmptyRow = true;
                    }
                }
            }

            // The gap row marks that entries were skipped between the leaders and the window.
            if (addEmptyRow)
            {
                handler.AddPrintObject(new EmptyPrintObject());
                addedRows++;
                // binary only ever holds 0 or 1 here, so this sets it to 0 and the row after the
                // gap starts unstriped.
                if (binary < 0)
                {
                    binary = 1;
                }
                else
                {
                    binary = 0;
                }
                if (addedRows >= MAX_ROW_COUNT)
                {
                    return;
                }
            }

            bool printDummy;
            int maxRowCount = MAX_ROW_COUNT;
            // From day 2 on, this list may use only its own share of rows, leaving the rest for
            // the overall list printed after it.
            if (Database.CurrentCompetitionDay.CompetitionDay >= 2)
            {
                maxRowCount = addedRows + rowsLeft;
            }                

            // Second pass with maxPosition -1, so there is no position cap. The row-limit result
            // is not needed because nothing follows inside this method.
            PrintPunchDataResults(ref from, to, -1, cp, out printDummy, ref addedRows, maxRowCount, competitor, ref pos, ref bestTime, ref binary, includeOutsidersInResults, handler);
        }
        
        /// <summary>
        /// Prints cp.OK entries from j up to toIndex (exclusive), advancing j by ref. It returns
        /// false as soon as addedRows reaches maxRowsCount. It returns true when the range ends or
        /// when a new position would exceed a positive maxPosition. position, bestTime and binary
        /// carry over between calls. personPrinted reports whether currentCompetitor got a row.
        /// </summary>
        private static bool PrintPunchDataResults(ref int j, int toIndex, int maxPosition, CategoryPrints cp, out bool personPrinted, ref int addedRows, int maxRowsCount, Person currentCompetitor, ref int position, ref int bestTime, ref int binary, bool includeOutsidersInResults, IPrintHandler handler)
        {
            // first and previousTime are per call, so the first row of each call always gets a
            // fresh position instead of a tie check against the earlier call.
            bool first = true;
            int previousTime = 0;
           
            personPrinted = false;
            while (j < toIndex)
            {                
                ColumnPrinter[] cpr = new ColumnPrinter[6];
                Person p = cp.OK[j];

                // OK index 0 is the leader. Its time becomes bestTime, and its difference cell
                // stays empty.
                if (j == 0)
                {
                    if (p.Outsider > 0 && !includeOutsidersInResults)
                    {
                        cpr[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                    }
                    else
                    {
                        cpr[0] = new ColumnPrinter(position.ToString() + ".", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                    }

                    cpr[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    cpr[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    cpr[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
                    if (p.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal)
                    {
                        cpr[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else if (p.PenaltyCount > 0)
                    {
                        // Penalty cell: the letter followed by PenaltyCount / cp.Penalty in
                        // integer division. For example, 120 / 60 prints the letter and 2.
                        cpr[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    else
                    {
                        cpr[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    }
                    cpr[5] = new ColumnPrinter("", 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
                    bestTime = p.ResultTime;
                }
                else
                {
                    // A time equal to the previous row is a tie. The position cell is blank and
                    // position is not advanced.
                    if (previousTime == p.ResultTime)
                    {
                        // A tie with the winner keeps the difference cell empty, like the leader's
                        // row.
                        if (position == 1)//position is same with the best result
                        {
                            cpr[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            cpr[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            cpr[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            cpr[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            if (p.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal)
                            {
                                cpr[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            }
                            else if (p.PenaltyCount > 0)
                            {
                                cpr[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            }
                            else
                            {
                                cpr[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            }
                            cpr[5] = new ColumnPrinter("", 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                        else
                        {
                            cpr[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            cpr[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            cpr[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            cpr[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            if (p.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal)
                            {
                                cpr[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            }
                            else if (p.PenaltyCount > 0)
                            {
                                cpr[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            }
                            else
                            {
                                cpr[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                            }
                            // A time below bestTime prints "-" followed by the gap. Otherwise "+"
                            // is followed by the difference, which is "+" and a zero time when
                            // they are equal.
                            if ((p.ResultTime - bestTime) < 0)
                            {
                                cpr[5] = new ColumnPrinter("-" + Utilities.GetTime(bestTime - p.ResultTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                            else
                            {
                                cpr[5] = new ColumnPrinter("+" + Utilities.GetTime(p.ResultTime - bestTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
                            }
                        }
                    }
                    else
                    {
                        if (!first)
                        {
                            // Positions follow the list index, so after a tie the next position
                            // skips. For example, two rows at 2. are followed by 4. The first row
                            // of a call keeps the position passed in by the caller.
                            position = (j + 1);
                        }
                        
                        // The cap is checked before anything is printed, so the row that would
                        // exceed maxPosition is not added, and j still points at it for the next
                        // call.
                        if (maxPosition > 0 && position > maxPosition)
                        {//as far as we know corrent competitor has completed the course, so his position could not be green when blue results are printed
                            break;
                        }
                        // Outsiders who are not ranked get an empty position cell, but they still
                        // move position forward through their index.
                        if (p.Outsider > 0 && !includeOutsidersInResults)
                        {
                            cpr[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                        else
                        {
                            cpr[0] = new ColumnPrinter(position.ToString() + ".", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }

                        cpr[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        cpr[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        cpr[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        if (p.CheckingStatus == (int)Person.EntryNotMYControl.DiscProposal)
                        {
                            cpr[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }
                        else if (p.PenaltyCount > 0)
                        {
                            cpr[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }
                        else
                        {
                            cpr[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
                        }
                        if ((p.ResultTime - bestTime) < 0)
                        {
                            cpr[5] = new ColumnPrinter("-" + Utilities.GetTime(bestTime - p.ResultTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                        else
                        {
                            cpr[5] = new ColumnPrinter("+" + Utilities.GetTime(p.ResultTime - bestTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
                        }
                    }
                }

                // Reference comparison: the competitor's row is printed highlighted (true) and
                // still follows the stripe alternation.
                if (p == currentCompetitor)
                {                    
                    if (binary < 1)
                    {
                        handler.AddPrintObject(new StyleMultiColumnPrintObject(cpr, true, false));
                        binary = 1;
                    }
                    else
                    {
                        handler.AddPrintObject(new StyleMultiColumnPrintObject(cpr, true, true));
                        binary = 0;
                    }
                    personPrinted = true;
                } 
                else if (binary < 1)
                {
                    handler.AddPrintObject(new MultiColumnPrintObject(cpr));
                    binary = 1;
                }
                else
                {
                    handler.AddPrintObject(new StyleMultiColumnPrintObject(cpr, false, true));
                    binary = 0;
                }
                // Every printed entry uses one row. The check happens after adding, so the row
                // that reaches the limit is still printed.
                addedRows++;
                if (addedRows >= maxRowsCount)
                {
                    return false;
                }
                // previousTime is updated only after a row is printed, so a tie is always judged
                // against the row just above it.
                previousTime = p.ResultTime;
                first = false;
                j++;
            }
            return true;
        }
    }
}
