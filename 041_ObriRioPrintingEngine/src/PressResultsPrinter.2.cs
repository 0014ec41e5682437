/*
 * Writes press-style results to a text file. Each category gets a title line and a blank line,
 * then one running paragraph listing ranked runners and, optionally, non-finishers. Tied runners
 * repeat the first tied rank, the list can stop after bestCount places with ties at the cut kept,
 * and times print as totals or as differences to the first printed runner. GetPressDataLine
 * formats the DNF, disqualified and DNS lists with the same name, club and competitor-number
 * options. The file is recreated on each call and deleted if an exception escapes the write loop,
 * and that exception is rethrown.
 */
using System;
using System.IO;
using System.Text;

using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    internal class PressResultsPrinter
    {
        public static int PrintPressResults(CategoryPrints[] catsToPrint, int bestCount, bool printAll, bool printCompNo, bool printTotalTimes, bool firstNameFirst, bool longClubNames, bool summaryLine, string filePath, bool includeDns, bool includeOutsiders, bool onlyOutsiders, bool combined, IPrintHandler handler)
        {
            try
            {
                File.Delete(filePath);
            }
            catch { }
            
            // The stream is opened outside the try, so a failure here propagates without the
            // delete-on-failure cleanup.
            FileStream file = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            StreamWriter sw = new StreamWriter(file, Encoding.Default);

            int accuracy = (int)handler.TimingAccuracy;

            try
            {
                foreach (CategoryPrints cp in catsToPrint)
                {
                    if (cp.TotalCount >= 1)
                    {
                        cp.SortLists(false, !includeOutsiders);
                        // The length gets two decimals, and a comma becomes a point, so "12,50" is
                        // written as "12.50" whatever the culture.
                        string countedLength = String.Format("{0:0.00}", cp.Length);
                        countedLength = countedLength.Replace(",", ".");
                        string titleLine = String.Format(handler.GetString("STARTED_DNF_DISQ.Text"), cp.Name, countedLength, cp.StartedCount, cp.DnfCount, cp.DisqualifiedCount);
                        // Title precedence: combined gives the bare name, otherwise no summary
                        // line gives the name and length, otherwise the counts, taken from
                        // outsiders only when onlyOutsiders is set.
                        if (onlyOutsiders)
                        {
                            titleLine = String.Format(handler.GetString("STARTED_DNF_DISQ.Text"), cp.Name, countedLength, cp.OutsidersStartedCount(), cp.OutsidersDnfCount(), cp.OutsidersDisqCount());
                        }

                        // if summary line is not used, print old style short cut category head
                        if (!summaryLine)
                        {
                            titleLine = String.Format(handler.GetString("CATEGORY_LENGTH.Text"), cp.Name, countedLength);
                        }

                        // if combined print, print only cateogry name
                        if (combined)
                        {
                            titleLine = cp.Name;
                        }

                        sw.WriteLine(titleLine);
                        sw.WriteLine("");

                        // prints competitors who are OK
                        int rankingCounter = 1;
                        int perfectCounter = 0;
                        int perfectTime = -1;
                        int lastPos = -1;
                        int totalTime = 0;
                        string line = "";
                        for (int i = 0; i < cp.OK.Count; i++)
                        {
                            Person p = cp.OK[i];

                            // With onlyOutsiders only outsiders are listed; otherwise outsiders
                            // are dropped unless includeOutsiders is set.
                            if (onlyOutsiders && p.Outsider < 1)
                            {
                                continue;
                            }
                            
                            if (!includeOutsiders && p.Outsider > 0 && !onlyOutsiders)
                            {
                                continue;
                            }

                            // Past bestCount places, a runner is still printed if tied with the
                            // last printed runner. With bestCount 3, a fourth runner on the third
                            // runner's time prints as "3)", and the next different time stops the
                            // list.
                            if (rankingCounter > bestCount && bestCount > 0)
                            {
                                // if last or following has same time, print it
                                if (i == 0 || cp.OK[lastPos].ResultTime != p.ResultTime)
                                {
                                    break;
                                }
                            }

                            // Index of the last printed runner, used by the tie check above.
                            lastPos = i;

                            string nameStr = p.Name;
                            if (firstNameFirst)
                            {
                                nameStr = Utilities.FirstNameFirst(p.Name);
                            }
                            string clubName = handler.GetLongClubName(p.Club, longClubNames, 100);
                            string time = Utilities.GetTime(p.ResultTime, accuracy, false);

                            // total or split times
                            if (!printTotalTimes)
                            {
                                // The first printed runner's time becomes the reference; later
                                // runners show "+" and the difference. For example, 1800 then 1920
                                // prints the second as plus the time for 120.
                                if (totalTime == 0)
                                {
                                    totalTime = p.ResultTime;
                                }
                                else
                                {
                                    time = "+" + Utilities.GetTime(p.ResultTime - totalTime, accuracy, false, false);
                                }
                            }

                            // A runner on the previous distinct time reuses that rank, so times
                            // 100, 100, 120 give ranks 1, 1 and 3.
                            if (p.ResultTime == perfectTime)
                            {
                                string newPerfectLine = String.Format("{0}) {1}, {2}, {3}, ", perfectCounter, nameStr, clubName, time);
                                if (printCompNo)
                                {
                                    newPerfectLine = String.Format("{0}) {1} {2}, {3}, {4}, ", perfectCounter, p.CompNo, nameStr, clubName, time);
                                }
                                line += newPerfectLine;
                            }
                            else
                            {
                                string newLine = String.Format("{0}) {1}, {2}, {3}, ", rankingCounter, nameStr, clubName, time);
                                if (printCompNo)
                                {
                                    newLine = String.Format("{0}) {1} {2}, {3}, {4}, ", rankingCounter, p.CompNo, nameStr, clubName, time);
                                }
                                line += newLine;

                                // Rank and time are remembered only when a new time starts a rank.
                                perfectCounter = rankingCounter;
                                perfectTime = p.ResultTime;
                            }
                            rankingCounter++;
                        }

                        // line contains now OK listed

                        if (bestCount == 0)
                        {   // 0 = print all, -1 = printAll
                            // Non-finishers are added only when bestCount is 0 and printAll is
                            // set; DNS also requires includeDns.
                            if (printAll)
                            {
                                line += GetPressDataLine(cp.DidNotFinish, handler.GetString("DNF_SHORT2.Text"), firstNameFirst, printCompNo, longClubNames, onlyOutsiders, handler);
                                line += GetPressDataLine(cp.Disqualified, handler.GetString("DISQUALIFIED_SHORT2.Text"), firstNameFirst, printCompNo, longClubNames, onlyOutsiders, handler);
                                if (includeDns)
                                {
                                    line += GetPressDataLine(cp.DidNotStart, handler.GetString("DNS_SHORT.Text"), firstNameFirst, printCompNo, longClubNames, onlyOutsiders, handler);
                                }
                            }
                        }

                        // Each entry ends with ", ", so trimming and dropping the last comma turns
                        // "1) A, Club, 30:00, " into "1) A, Club, 30:00.".
                        if (line.Length > 0)
                        {
                            line = line.Trim();
                            line = line.Remove(line.Length - 1, 1);
                            line += ".";
                        }

                        // A blank line separates categories.
                        handler.PrintToFile(sw, line);
                        handler.PrintToFile(sw, "");
                    }
                }
            }
            catch
            {
                // Streams are closed before the delete, because the file cannot be removed while
                // open.
                sw.Close();
                file.Close();
                // delete file if print fails
                try
                {
                    File.Delete(filePath);
                }
                catch { }
                throw;
            }

            sw.Close();
            file.Close();

            return 0;
        }

        /// <summary>
        /// Outsiders are the only ones kept when onlyOutsiders is set and are always dropped
        /// otherwise, regardless of any include-outsiders setting. Each entry ends with ", " for
        /// the caller's final trim.
        /// </summary>
        static string GetPressDataLine(System.Collections.Generic.List<Person> persons, string text, bool firstNameFirst, bool printCompNo, bool longClubNames, bool onlyOutsiders, IPrintHandler handler)
        {
            string retStr = "";

            foreach (Person p in persons)
            {
                if (onlyOutsiders)
                {
                    if (p.Outsider < 1)
                    {
                        continue;
                    }
                }
                else
                {
                    if (p.Outsider > 0)
                    {
                        continue;
                    }
                }

                string nameStr = p.Name;
                if (firstNameFirst)
                {
                    nameStr = Utilities.FirstNameFirst(p.Name);
                }

                string clubStr = handler.GetLongClubName(p.Club, longClubNames, 100);

                string newLine = String.Format("{0}, {1}, {2}, ", nameStr, clubStr, text);
                if (printCompNo)
                {
                    newLine = String.Format("{0} {1}, {2}, {3}, ", p.CompNo, nameStr, clubStr, text);
                }
                retStr += newLine;
            }

            return retStr;
        }
    }
}
