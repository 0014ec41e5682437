/*
 * Writes competition results to a semicolon-separated CSV file, one row per finished competitor
 * with rank, names, class, result time and then control code and split time columns. PrintAwotCsv
 * first scans every category for the largest control count so the header covers the widest
 * category, then prepares and sorts each category before walking its OK list.
 * GetPersonAwotSplitTimes builds the trailing control columns for one competitor. Times are
 * converted from the handler's timing accuracy to seconds before formatting. If writing fails, the
 * partial file is closed, deleted and the exception rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;

namespace ObriRio.PrintingEngine
{
    class AwotCsvPrinter
    {
        #region Public Static Methods

        /// <summary>
        /// The only return value is 0; failures reach the caller as exceptions instead.
        /// </summary>
        public static int PrintAwotCsv(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults,
            IPrintHandler handler)
        {
            // Delete file if already exists
            try
            {
                // The stream below opens in Append mode, so without this delete new rows would
                // follow any old contents. Any delete error is ignored.
                File.Delete(filePath);
            }
            catch { }

            //  Create a file to write to.
            FileStream fs = new System.IO.FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            StreamWriter f = new StreamWriter(fs, Encoding.Default);

            try
            {
                // Determin longest category (needed to decide how many columns the CSV 
                // file shall have).
                int controlpointListLength = 0;
                // Example: categories with 5 and 8 controls give 8, so the header gets 16 control
                // columns.
                foreach (CategoryPrints cp in catsToPrint)
                {
                    int numCp = cp.GetMaxControlpointsNumber();
                    if (numCp > controlpointListLength)
                    {
                        controlpointListLength = numCp;
                    }
                }

                // Write header
                string textLine = "Rank;Lastname;Firstname;ClassId;Time";
                // Each control adds two columns, code then time. Numbering starts at 1 to match
                // the control keys used in GetPersonAwotSplitTimes.
                for (int i = 1; i <= controlpointListLength; i++)
                {
                    textLine += ";CCode" + i.ToString();
                    textLine += ";ControlTime" + i.ToString();
                }
                f.WriteLine(textLine);


                // Write Results

                foreach (CategoryPrints cp in catsToPrint)
                {
                    // Both calls run before cp.OK is read. The ranking below treats consecutive
                    // equal ResultTime values as ties, so it depends on the list order they leave.
                    cp.PrepareSplitTimes(false, includeOutsidersInResults);
                    cp.SortLists(false, !includeOutsidersInResults);

                    // Write results to file
                    //  Write all ok:s
                    int currRank = 1;
                    // lastRank and lastResult hold the previous distinct result. Example: times
                    // 100, 100, 120 give ranks 1, 1, 3, because currRank grows for every written
                    // row. The tie test uses raw ResultTime, not the converted seconds.
                    int lastRank = 0;
                    int lastResult = -1;
                    foreach (Person ok in cp.OK)
                    {
                        // Competitors with Outsider above zero are skipped unless
                        // includeOutsidersInResults is set, and skipped ones use up no rank.
                        if (ok.Outsider <= 0 || includeOutsidersInResults)
                        {
                            int resultTime = CalculationsHandler.ConvertTime(ok.ResultTime, handler.TimingAccuracy,
                                Competition.TimingAccuracy.Seconds);

                            if (ok.ResultTime == lastResult)
                            {
                                // Index 0 is the separator, so each of the five fields is followed
                                // by ';', and the control columns can be appended directly.
                                textLine = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}", new object[] { (object)';', 
                                    (object)lastRank,
                                    (object)Utilities.GetFamilyName(ok.Name),
                                    (object)Utilities.GetGivenName(ok.Name),
                                    (object)cp.Name,
                                    (object)Utilities.GetTimeFromSecondsWithColonDelimiter(resultTime, false, true) });
                                textLine += GetPersonAwotSplitTimes(cp, ok, ";", controlpointListLength, handler);
                                f.WriteLine(textLine);
                            }
                            else
                            {
                                textLine = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}", new object[] { (object)';', 
                                    (object)currRank, 
                                    (object)Utilities.GetFamilyName(ok.Name), 
                                    (object)Utilities.GetGivenName(ok.Name), 
                                    (object)cp.Name,
                                    (object)Utilities.GetTimeFromSecondsWithColonDelimiter(resultTime, false, true)});
                                textLine += GetPersonAwotSplitTimes(cp, ok, ";", controlpointListLength, handler);
                                f.WriteLine(textLine);
                                lastRank = currRank;
                                lastResult = ok.ResultTime;
                            }

                            currRank++;
                        }
                    }
                }
            }
            catch 
            {
                // Writer and stream are closed before the delete so the file handle is released;
                // the bare throw keeps the original exception.
                f.Close();
                fs.Close();

                // Delete file
                try
                {
                    File.Delete(filePath);
                }
                catch { }

                throw;
            }

            // File created, close it
            f.Close();
            fs.Close();

            return 0;
        }

        /// <summary>
        /// Returns a line containing control codes and split times for a given category and a given competitor.
        /// The split times are separated by a given separation character, for example a semicolon or a newline.
        /// </summary>
        /// <param name="cp">The category the competitor belongs to.</param>
        /// <param name="p">The competitor whose split times are added.</param>
        /// <param name="separateChar">The separation character to be added after each value.</param>
        /// <param name="maxControlpointCount">The number of control points to write.</param>
        /// <param name="handler">The print handler providing the timing accuracy.</param>
        /// <returns></returns>
        static string GetPersonAwotSplitTimes(CategoryPrints cp, Person p, string separateChar, 
            int maxControlpointCount, IPrintHandler handler)
        {
            string result = "";
            int[] splitTimes = cp.GetPersonSplitTotalTimes(p);
            // With no split times the result is empty, so that row has only the five leading
            // fields.
            if (splitTimes != null)
            {
                SortedList<int,Controlpoint> controlpoints = cp.GetPersonControlpoints(p);
                // Loops to the widest category's control count, not this competitor's, so the row
                // matches the header width.
                for (int i = 1; i <= maxControlpointCount; i++)
                {
                    // When key i is absent, no code cell is written for that control.
                    if (controlpoints.ContainsKey(i))
                    {
                        result += controlpoints[i].Controlcode + separateChar;
                    }

                    // A time cell is written only while i is within splitTimes; beyond that
                    // nothing is added.
                    if (i <= splitTimes.Length)
                    {
                        // A split of zero or less leaves an empty cell, keeping the separator so
                        // later columns stay in place.
                        if (splitTimes[i - 1] > 0)
                        {
                            int sTime = CalculationsHandler.ConvertTime(splitTimes[i - 1], handler.TimingAccuracy,
                                Competition.TimingAccuracy.Seconds);
                            result += Utilities.GetTimeFromSecondsWithColonDelimiter(sTime, false, true) + separateChar;
                        }
                        else
                        {
                            result += separateChar;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
