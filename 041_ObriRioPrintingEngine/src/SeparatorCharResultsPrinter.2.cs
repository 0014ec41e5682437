/*
 * Exports results as separator-delimited lines, one per runner. Each line holds category,
 * competitor number, name, license, club, rank, time or status and card number, optionally
 * followed by the long club name and split times. In alphabetical mode every runner from
 * GetAllSorted gets rank 0 and either a status text or a time. Otherwise the OK list is ranked,
 * with shared ranks for ties and rank 0 for excluded outsiders. The DNF, disqualified and DNS
 * lists then follow through WriteSeparateCharLines with rank 0 and a status text.
 * GetPersonSplitTimes adds the trailing split fields on all three paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    internal class SeparatorCharResultsPrinter
    {
        /* Separate character results:
         *  [cat name] [sep] [comp no] [sep] [(first) name] [sep] [license no] [sep] [team name] [sep] [rank] [sep] [(time) [sep] [control card] [sep] [split1] ... [sep] [splitx]
         * 
         *  returns 0 -> no error in printing
         */
        public static int PrintSeparateCharacterResults(CategoryPrints[] catsToPrint, string separateChar, bool splitTimes, bool firstNameFirst, bool alphabetical, bool longClubNames, string filePath, bool includeOutsidersInResults, IPrintHandler handler)
        {
            try
            {
                File.Delete(filePath);
            }
            catch { }
            
            // Opened outside the try, so an open failure propagates without the delete-on-failure
            // cleanup.
            FileStream file = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            StreamWriter sw = new StreamWriter(file, Encoding.Default);

            try
            {
                foreach (CategoryPrints cp in catsToPrint)
                {
                    // Split times are prepared per category before any of its lines use
                    // GetPersonSplitTimes.
                    if (splitTimes)
                    {
                        // prepare split times to also contain dnf and dq persons
                        cp.PrepareSplitTimes(false, includeOutsidersInResults);
                    }
                    if (alphabetical)
                    {
                        List<Person> allsorted = cp.GetAllSorted();

                        foreach (Person p in allsorted)
                        {
                            string name = p.Name;
                            if (firstNameFirst)
                            {
                                name = Utilities.FirstNameFirst(p.Name);
                            }
                            string status = handler.GetPersonStatusText(p);
                            // An empty status text means the runner gets a formatted result time
                            // instead.
                            if (status == "")
                            {
                                status = Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, true);
                            }
                            // Index 0 is the separator and rank is fixed at 0 here; with ";" a
                            // line reads category;number;name;license;club;0;status;card.
                            string line = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}", separateChar, cp.Name, p.CompNo, name, p.License, p.Club, 0, status, p.CardNo);
                            if (longClubNames)
                            {
                                line += separateChar + handler.GetLongClubName(p.Club, true, 100);
                            }
                            if (splitTimes)
                            {
                                line += GetPersonSplitTimes(cp, p, separateChar, handler);
                            }
                            sw.WriteLine(line);
                        }
                    }
                    else
                    {
                        cp.SortLists(false, !includeOutsidersInResults); // prepare categories not including unranked

                        // prints competitors who are OK

                        int rankingCounter = 1;
                        int perfectCounter = 0;
                        int perfectTime = -1;

                        foreach (Person p in cp.OK)
                        {
                            string name = p.Name;

                            if (firstNameFirst)
                            {
                                name = Utilities.FirstNameFirst(p.Name);
                            }

                            // A runner on the previous ranked time reuses that rank, so times 100,
                            // 100, 120 give 1, 1 and 3.
                            if (p.ResultTime == perfectTime)
                            {
                                int actualPos = perfectCounter;
                                // Outsiders that are not included keep their line but get rank 0.
                                if (p.Outsider > 0 && !includeOutsidersInResults)
                                {
                                    actualPos = 0;
                                }
                                string perfectLine = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
                                                           separateChar, cp.Name, p.CompNo, name, p.License, p.Club, actualPos, Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, true), p.CardNo);
                                if (longClubNames)
                                {
                                    perfectLine += separateChar + handler.GetLongClubName(p.Club, true, 100);
                                }
                                if (splitTimes)
                                {
                                    perfectLine += GetPersonSplitTimes(cp, p, separateChar, handler);
                                }
                                sw.WriteLine(perfectLine);
                            }
                            else
                            {
                                int actualPos = rankingCounter;
                                if (p.Outsider > 0 && !includeOutsidersInResults)
                                {
                                    actualPos = 0;
                                }
                                string normalLine = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
                                                           separateChar, cp.Name, p.CompNo, name, p.License, p.Club, actualPos, Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, true), p.CardNo);
                                if (longClubNames)
                                {
                                    normalLine += separateChar + handler.GetLongClubName(p.Club, true, 100);
                                }
                                if (splitTimes)
                                {
                                    normalLine += GetPersonSplitTimes(cp, p, separateChar, handler);
                                }
                                sw.WriteLine(normalLine);

                                // Excluded outsiders neither start a tie group nor advance the
                                // counter. For example, A at 100 gets rank 1, outsider B at 110
                                // gets 0, and C at 120 gets 2.
                                if (p.Outsider < 1 || includeOutsidersInResults)
                                {
                                    perfectCounter = rankingCounter;
                                    perfectTime = p.ResultTime;
                                }
                            }
                            
                            if (p.Outsider < 1 || includeOutsidersInResults)
                            {
                                rankingCounter++;
                            }
                        }

                        // Non-finishers follow in the order DNF, disqualified, DNS, with no
                        // outsider filtering, and DNS is always included.
                        WriteSeparateCharLines(cp, cp.DidNotFinish, handler.GetString("DNF_SHORT2.Text"), cp.Name, sw, separateChar, splitTimes, firstNameFirst, longClubNames, handler);
                        WriteSeparateCharLines(cp, cp.Disqualified, handler.GetString("DISQUALIFIED_SHORT2.Text"), cp.Name, sw, separateChar, splitTimes, firstNameFirst, longClubNames, handler);
                        WriteSeparateCharLines(cp, cp.DidNotStart, handler.GetString("DNS_SHORT.Text"), cp.Name, sw, separateChar, splitTimes, firstNameFirst, longClubNames, handler);
                    }
                }
            }
            catch
            {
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

        static void WriteSeparateCharLines(CategoryPrints cp, List<Person> persons, string text, string catName, StreamWriter file, string separateChar, bool splitTimes, bool firstNameFirst, bool longClubNames, IPrintHandler handler)
        {
            foreach (Person p in persons)
            {
                string name = p.Name;
                if (firstNameFirst)
                {
                    name = Utilities.FirstNameFirst(p.Name);
                }
                // Non-finisher lines have rank 0 and the status text in the time field.
                string line = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
                             separateChar, catName, p.CompNo, name, p.License, p.Club, 0, text, p.CardNo);
                if (longClubNames)
                {
                    line += separateChar + handler.GetLongClubName(p.Club, true, 100);
                }
                if (splitTimes)
                {
                    line += GetPersonSplitTimes(cp, p, separateChar, handler);
                }
                file.WriteLine(line);
            }
        }

        static string GetPersonSplitTimes(CategoryPrints cp, Person p, string separateChar, IPrintHandler handler)
        {
            string retStr = "";
            // Null splits add nothing; otherwise each split adds a separator and a formatted time.
            int[] splitTimes = cp.GetPersonSplitTimes(p);
            if (splitTimes != null)
            {
                foreach (int split in splitTimes)
                {
                    retStr += separateChar + Utilities.GetTime(split, (int)handler.TimingAccuracy, true);
                }
            }
            return retStr;
        }
    }
}
