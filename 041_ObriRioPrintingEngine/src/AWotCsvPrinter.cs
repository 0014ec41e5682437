/*
 * Writes the chosen categories to a semicolon-separated file. The file has one header row, then
 * one row per competitor in each category's OK list with rank, family name, given name, category
 * and finish time, followed by pairs of control code and split total time. PrintAwotCsv first
 * finds the largest control count over all categories so the header covers the widest row. It then
 * prepares split times, sorts each category and walks its OK list, giving tied times the same
 * rank. GetPersonAwotSplitTimes builds the split fields. On any exception the partial file is
 * removed and the exception rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    class AwotCsvPrinter
    {
        /// <summary>
        /// Print AWot CSV result style file.
        /// </summary>
        /// <param name="catsToPrint">Categories to include in the results.</param>
        /// <param name="filePath">Path to the output file.</param>
        /// <param name="includeOutsidersInResults">True to include results of outsiders in to the output file.</param>
        /// <param name="handler">Used for various settings.</param>
        /// <returns></returns>
        public static int PrintAwotCsv(CategoryPrints[] catsToPrint, String filePath, Boolean includeOutsidersInResults, IPrintHandler handler)
        {
            //delete possible previous "saves"
            try
            {
                // Any existing file is removed first, and errors from the delete are ignored. The
                // file is then opened in Append mode and written with Encoding.Default, which is
                // the system ANSI code page on .NET Framework.
                File.Delete(filePath);
            }
            catch { }

            FileStream file = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            StreamWriter writer = new StreamWriter(file, Encoding.Default);
            try
            {
                //find max number of splits required by one "result row"
                int maxControlpointsNumber = 0;
                foreach (CategoryPrints cp in catsToPrint)
                {
                    int count = cp.GetMaxControlpointsNumber();
                    if (count > maxControlpointsNumber)
                    {
                        maxControlpointsNumber = count;
                    }
                }

                //add header row
                string headerRow = "Rank;Lastname;Firstname;ClassId;Time";
                for (int i = 1; i <= maxControlpointsNumber; i++)
                {
                    headerRow += ";CCode" + i.ToString();
                    headerRow += ";ControlTime" + i.ToString();
                }
                writer.WriteLine(headerRow);

                //print each category
                foreach (CategoryPrints cat in catsToPrint)
                {
                    // Split times are prepared and the lists sorted before cat.OK is read. The
                    // tie-ranking below relies on the OK list being in result order.
                    cat.PrepareSplitTimes(false, includeOutsidersInResults);
                    cat.SortLists(false, !includeOutsidersInResults);
                    // The counters restart for each category. previousResultTime starts at -1 so
                    // the first competitor can never count as a tie.
                    int rowNumber = 1;
                    int previousRank = 0;
                    int previousResultTime = -1;
                    //separate rows: one row for each competitor that got ok
                    foreach (Person p in cat.OK)
                    {
                        // Skipped outsiders leave the loop before rowNumber++ runs, so they do not
                        // use up a rank.
                        if (p.Outsider > 0 && !includeOutsidersInResults)
                        {
                            continue;
                        }
                        // The converted time is used only for display. Tie detection compares the
                        // raw ResultTime values.
                        int finishTime = p.ResultTime;
                        finishTime = CalculationsHandler.ConvertTime(finishTime, handler.TimingAccuracy, Competition.TimingAccuracy.Second);
                        // Tied competitors reuse previousRank while rowNumber still advances, so
                        // times 100, 100 and 120 give ranks 1, 1 and 3.
                        if (p.ResultTime == previousResultTime)
                        {   //equal time to previous comeptitor
                            int rank = previousRank;
                            // There are five fields and each is followed by a semicolon, so the
                            // fixed part ends with a separator and the split fields follow
                            // directly.
                            String row = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}",
                                ";", rank, Utilities.GetFamilyName(p.Name), Utilities.GetGivenName(p.Name),
                                cat.Name, Utilities.GetTimeFromSecondsWithColonDelimiter(finishTime, false, true));
                            row += GetPersonAwotSplitTimes(cat, p, ";", maxControlpointsNumber, handler);
                            writer.WriteLine(row);
                        }
                        else
                        {
                            int rank = rowNumber;
                            String row = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}",
                                ";", rank, Utilities.GetFamilyName(p.Name), Utilities.GetGivenName(p.Name),
                                cat.Name, Utilities.GetTimeFromSecondsWithColonDelimiter(finishTime, false, true));
                            row += GetPersonAwotSplitTimes(cat, p, ";", maxControlpointsNumber, handler);
                            writer.WriteLine(row);
                            previousRank = rowNumber;
                            previousResultTime = p.ResultTime;
                        }
                        rowNumber++;
                    }
                }
            }
            catch
            {
                // On failure the writer and stream are closed first so the partial file can be
                // deleted. The bare throw then rethrows the original exception with its stack
                // trace.
                writer.Close();
                file.Close();

                try
                {
                    File.Delete(filePath);
                }
                catch { }

                throw;
            }

            writer.Close();
            file.Close();

            // Success always returns 0; failures reach the caller only as exceptions.
            return 0;
        }

        /// <summary>
        /// Get Awot style split time string with given separate char.
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="p"></param>
        /// <param name="separateChar"></param>
        /// <param name="maxControlpointCount"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        private static String GetPersonAwotSplitTimes(CategoryPrints cp, Person p, String separateChar, int maxControlpointCount, IPrintHandler handler)
        {
            // When the category has no split totals for the person, an empty string is returned
            // and the row ends after the finish time field.
            String s = "";
            int[] splits = cp.GetPersonSplitTotalTimes(p);
            if (splits != null)
            {
                SortedList<int, Controlpoint> cps = cp.GetPersonControlpoints(p);
                for (int i = 1; i <= maxControlpointCount; i++) //index cps by one because of finish split time at index 0
                {
                    // A code is written only when the person's control list has key i, and a time
                    // only when i is within the split array. With a maximum of 8 and a competitor
                    // with 5 controls and 5 splits, only five pairs are written and positions 6–8
                    // add nothing.
                    if (cps.ContainsKey(i))
                    {
                        s = s + cps[i].Controlcode + separateChar;
                    }
                    if (i <= splits.Length)
                    {
                        // Split total i-1 pairs with control i. A zero or negative value still
                        // writes a separator, so the time field is left empty rather than dropped.
                        if (splits[i - 1] > 0)
                        {
                            int time = CalculationsHandler.ConvertTime(splits[i - 1], handler.TimingAccuracy, Competition.TimingAccuracy.Second);
                            s = s + Utilities.GetTimeFromSecondsWithColonDelimiter(time, false, true) + separateChar;
                        }
                        else
                        {
                            s += separateChar;
                        }
                    }
                }
            }
            return s;
        }
    }
}
