/*
 * Builds a printed receipt for a card readout as a series of header print objects sent to the
 * handler, and returns how many lines it added. The receipt holds a banner, the print time, a card
 * line, the name, and a result or status line. An optional penalty line and the four punching
 * times follow when they are available. Split rows come next, taken from CalculationsHandler's
 * split table, or worked out from the raw results when no table is produced. FormatTime gives
 * every time column the same width so the rows line up.
 */
using System;
using System.Text;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;

namespace ObriRio.PrintingEngine
{
    internal class ReceiptPrinter
    {
        public static int PrintReceipt(int cardNo, string personName, int resultTime, int penalty, int checkingStatus, int timingType, int compNo,
            string cat, TimeSpan? personStartTime, DateTime cardReadingTime, SortedList<int, Controlpoint> coursesControlpoints, 
            Controlpoint[] allControlpoints, Results[] results, IPrintHandler handler, Dictionary<Controlpoint, bool> controlpointInfos)
        {
            // This blank line plus the next four header lines make up the five lines that row
            // starts with.
            handler.AddPrintObject(new HeaderPrintObject("   ", false, 0, 100, PrintMedias.EPrinter));

            DateTime dt = DateTime.Now;
            string time = dt.ToShortDateString() + " " + dt.ToLongTimeString();
            handler.AddPrintObject(new HeaderPrintObject("   -- ObriRio Pro --", false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new HeaderPrintObject(time, false, 0, 100, PrintMedias.EPrinter));
            string cardInfo = cardNo.ToString();
            // cat is trimmed, so it must not be null; the category is appended only when it is not
            // blank.
            if (cat.Trim().Length > 0)
                cardInfo += " " + cat;
            // For example, card 12345, cat "H21" and compNo 7 give "12345 H21 7". The number is
            // left out when it is 0 or less.
            if (compNo > 0)
                cardInfo += " " + compNo.ToString();
            handler.AddPrintObject(new HeaderPrintObject(cardInfo, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new HeaderPrintObject(personName, false, 0, 100, PrintMedias.EPrinter));
            int row = 5;

            // Finished and disqualification-proposal results print the time plus a localized
            // label; any other status prints only its status text.
            if (checkingStatus == (int)CompetitorStatus.Finished)
            {
                handler.AddPrintObject(new HeaderPrintObject(Utilities.GetTime(resultTime, (int)handler.TimingAccuracy, false) + " " 
                    + handler.GetString("STATUS_ACCEPTED.Text"), false, 0, 100, PrintMedias.EPrinter));
                row++;
            }
            else if (checkingStatus == (int)CompetitorStatus.DidNotFinish_DisqualificationProposal)
            {
                handler.AddPrintObject(new HeaderPrintObject(Utilities.GetTime(resultTime, (int)handler.TimingAccuracy, false) + " " 
                    + handler.GetString("DISQUALIFICATION_PROPOSAL_SHORT.Text"), false, 0, 100, PrintMedias.EPrinter));
                row++;
            }
            else
            {
                handler.AddPrintObject(new HeaderPrintObject(handler.GetPersonStatusText(checkingStatus, 0), false, 0, 100, PrintMedias.EPrinter));
                row++;
            }

            // A penalty line is printed only when the penalty is above zero.
            if (penalty > 0)
            {
                handler.AddPrintObject(new HeaderPrintObject(handler.GetString("PENALTY.Text") + " : " 
                    + Utilities.GetTimeFromSeconds(penalty, false, true), false, 0, 100, PrintMedias.EPrinter));
                row++;
            }

            TimeSpan resetTime, startTime, finishTime, readTime;
            string str;
            // A temporary Person carries the start, result and read times into GetPunchingTimes.
            // The four time lines are printed only when that call returns true.
            if (CalculationsHandler.GetPunchingTimes(
                new Person(Database.CurrentCompetitionDay) { StartTime = personStartTime, ResultTime = resultTime, CardReadingTime = cardReadingTime },
                results, timingType, out resetTime, out startTime, out finishTime, out readTime, handler.TimingAccuracy))
            {
                str = Utilities.GetTime(resetTime, (int)handler.TimingAccuracy);
                handler.AddPrintObject(new HeaderPrintObject(str + " Reset", false, 0, 100, PrintMedias.EPrinter));

                str = Utilities.GetTime(startTime, (int)handler.TimingAccuracy);
                handler.AddPrintObject(new HeaderPrintObject(str + " Start", false, 0, 100, PrintMedias.EPrinter));

                str = Utilities.GetTime(finishTime, (int)handler.TimingAccuracy);
                handler.AddPrintObject(new HeaderPrintObject(str + " Finish", false, 0, 100, PrintMedias.EPrinter));

                str = Utilities.GetTime(readTime, (int)handler.TimingAccuracy);
                handler.AddPrintObject(new HeaderPrintObject(str + " Read", false, 0, 100, PrintMedias.EPrinter));

                row += 4;
            }
            List<List<string>> splitsTable;
            if (CalculationsHandler.GetSplitTimesTable(results, coursesControlpoints, allControlpoints, out splitsTable, 
                handler.TimingAccuracy, controlpointInfos, false, true))
            {
                // Each table row is read by column. Column 0 is printed as the position, padded to
                // two characters ("3" becomes "03"). The code prints column 8, or column 2 when
                // column 8 is "-", or "???" when both are "-".
                foreach (List<string> row2 in splitsTable)
                {
                    string pos = row2[0];
                    if (pos.Length < 2)
                        pos = "0" + pos;
                    string p = row2[8];
                    if (p == "-")
                    {
                        p = row2[2];
                        if (p == "-")
                            p = "???";
                        else
                        {
                            int a;
                            // Numeric codes are zero-padded to three digits ("31" becomes "031");
                            // other text is left-padded with spaces.
                            if (int.TryParse(p, out a))
                            {
                                while (p.Length < 3)
                                    p = "0" + p;
                            }
                            else
                            {
                                while (p.Length < 3)
                                    p = " " + p;
                            }
                        }
                    }
                    else
                    {
                        int a;
                        if (int.TryParse(p, out a))
                        {
                            while (p.Length < 3)
                                p = "0" + p;
                        }
                        else
                        {
                            while (p.Length < 3)
                                p = " " + p;
                        }
                    }
                    // Both time columns start as a placeholder of the same width as FormatTime
                    // output, so unfilled columns still line up.
                    string legTime = "    ---  ";
                    string totalTime = "    ---  ";
                    int thisSplitTime = 0;
                    // "-" means there is no value. Only positive values are formatted; anything
                    // else keeps the placeholder.
                    if (row2[9] != "-") thisSplitTime = Convert.ToInt32(row2[9]);
                    if (thisSplitTime > 0)
                    {
                        TimeSpan sp = CalculationsHandler.GetTime(thisSplitTime, handler.TimingAccuracy);
                        legTime = FormatTime(sp, handler.TimingAccuracy);
                    }
                    int allSplitTime = 0;
                    if (row2[3] != "-") allSplitTime = Convert.ToInt32(row2[3]);
                    if (allSplitTime > 0)
                    {
                        TimeSpan sp = CalculationsHandler.GetTime(allSplitTime, handler.TimingAccuracy);
                        totalTime = FormatTime(sp, handler.TimingAccuracy);
                    }
                    // Column 6 chooses how the row prints. "1" prints normally, and "2" replaces
                    // the position with "--". "3" prints the code from column 7 and blanks both
                    // times. Any other value skips the row, and it is not counted in row.
                    if (row2[6] != "1")
                    {
                        if (row2[6] == "2")
                            pos = "--";
                        else if (row2[6] == "3")
                        {
                            p = row2[7];
                            int a;
                            if (int.TryParse(p, out a))
                            {
                                while (p.Length < 3)
                                    p = "0" + p;
                            }
                            else
                            {
                                while (p.Length < 3)
                                    p = " " + p;
                            }
                            legTime = "    ---  ";
                            totalTime = "    ---  ";
                        }
                        else
                            continue;
                    }
                    str = pos + legTime + totalTime + p;
                    handler.AddPrintObject(new HeaderPrintObject(str, false, 0, 100, PrintMedias.EPrinter));
                    row++;
                }
            }
            else if (results != null)
            {
                // Fallback when no split table is produced. A punch code of 0 sets prev, which is
                // then subtracted from later punch times as their base. Rows with Ordernumber
                // below 1 or punch code 250 are not printed.
                int prev = 0;
                int timeIn = 0;
                foreach (Results sr in results)
                {
                    if (sr.PunchCode == 0)
                        prev = sr.FixedTime;
                    if (sr.Ordernumber < 1 || sr.PunchCode == 250)
                        continue;
                    string strPos = String.Format("{0:00} ", sr.Ordernumber);
                    string strControl = String.Format("{0:000}", sr.PunchCode);
                    // Example: with prev 100 and punches at 400 and 700, the first row shows leg
                    // 300 and total 300; the second shows leg 300 and total 600.
                    int legTime = sr.PunchTime - timeIn - prev;
                    timeIn = sr.PunchTime - prev;
                    string strTime = "    ---  ";
                    if (legTime > 0)
                    {
                        TimeSpan ts = CalculationsHandler.GetTime(legTime, handler.TimingAccuracy);
                        strTime = FormatTime(ts, handler.TimingAccuracy); 
                    }
                    string strTime2 = "    ---  ";
                    if (sr.PunchTime - prev > 0)
                    {
                        TimeSpan ts = CalculationsHandler.GetTime(sr.PunchTime - prev, handler.TimingAccuracy);
                        strTime2 = FormatTime(ts, handler.TimingAccuracy); 
                    }
                    str = strPos + strTime + strTime2 + strControl;
                    handler.AddPrintObject(new HeaderPrintObject(str, false, 0, 100, PrintMedias.EPrinter));
                    row++;
                }
            }
            // The footer line is counted as well, so the returned value matches the number of
            // lines added.
            handler.AddPrintObject(new HeaderPrintObject("  -- www.timing-vendor.example --", false, 0, 100, PrintMedias.EPrinter));
            row++;
            return row;
        }

        /// <summary>
        /// Formats times for printing receipts.
        /// </summary>
        /// <param name="ts">Time to format.</param>
        /// <param name="timingAccuracy">The timing accuracy.</param>
        /// <returns>TimeSpan formatted according to context and timing accuracy.</returns>
        private static string FormatTime(TimeSpan ts, Competition.TimingAccuracy timingAccuracy)
        {
            // Hours appear only when the Hours component is nonzero; otherwise three spaces stand
            // in for them. With delimiter d, 1:02:03 becomes "01d02d03" and 0:05:07 becomes "
            // 05d07", both 8 characters wide.
            string temp = "";
            string delimiter = Utilities.GetTimeDelimiter();
            if (ts.Hours > 0)
            {
                temp = string.Format("{1:00}{0}{2:00}{0}{3:00}",
                    delimiter, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else
            {
                temp = string.Format("   {1:00}{0}{2:00}",
                    delimiter, ts.Minutes, ts.Seconds);
            }

            // Tenths adds the first digit of the milliseconds and Hundreds adds the first two. For
            // example, 450 ms gives "4" or "45". Any other accuracy adds nothing.
            if (timingAccuracy == Competition.TimingAccuracy.Tenths)
            {
                string milliDelimiter = Utilities.GetMillisecondDelimiter();
                string millis = string.Format("{0:000}", ts.Milliseconds);
                temp += milliDelimiter + millis.Substring(0, 1);
            }
            else if (timingAccuracy == Competition.TimingAccuracy.Hundreds)
            {
                string milliDelimiter = Utilities.GetMillisecondDelimiter();
                string millis = string.Format("{0:000}", ts.Milliseconds);
                temp += milliDelimiter + millis.Substring(0, 2);
            }

            // The trailing space separates this column from the next one on the receipt line.
            return temp + " ";
        }
    }
}
