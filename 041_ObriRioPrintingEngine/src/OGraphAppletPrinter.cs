/*
 * Writes a split-time text file, one block per category that has at least one OK person. Each
 * block starts with a "#" line holding the category name, followed by one line per Ok finisher: a
 * running number, the name, and pipe-separated split times. Any existing file is deleted first and
 * the new one is written by appending with the system default encoding. On failure the partial
 * file is closed and deleted, and the exception is rethrown.
 */
using System;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using System.IO;

namespace ObriRio.PrintingEngine
{
    class OGraphAppletPrinter
    {
        /// <summary>
        /// Returns 0 on success; failures reach the caller as exceptions.
        /// </summary>
        public static int PrintOGraphApplet(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults, IPrintHandler handler)
        {
            //Write the races to file for the OGraph Applet            
            try
            {
                // A failed delete is ignored. The file is then opened in Append mode, so new lines
                // would follow the old content.
                File.Delete(filePath);
            }
            catch { }
            FileStream fileStream = null;
            StreamWriter fileWriter = null;

            try
            {
                fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                fileWriter = new StreamWriter(fileStream, Encoding.Default);

                foreach (CategoryPrints cat in catsToPrint)
                {
                    if (cat.OkCount >= 1)
                    {
                        // This call must come before GetPersonSplitTimes is used below.
                        cat.PrepareSplitTimes(true,includeOutsidersInResults);
                        fileWriter.WriteLine("#" + cat.Name);
                        int printedNo = 1;

                        foreach (var person in cat.OK)
                        {
                            // Only plain Ok counts here, not OkAfterCorrection. The running number
                            // advances only for written lines, so skipped outsiders take no
                            // number.
                            if (person.CheckingStatus == Person.CHECKING_STATUS_OK)
                            {
                                if (person.Outsider <= 0 || includeOutsidersInResults)
                                {
                                    string line = printedNo.ToString() + " " + person.Name;
                                    var splitTimes = cat.GetPersonSplitTimes(person);
                                    if (splitTimes == null || splitTimes.Length < 1)
                                    {
                                        // A person with no split times still gets a line, with the
                                        // single field "0000".
                                        fileWriter.WriteLine(line + "|" + "0000");
                                    }
                                    else
                                    {
                                        foreach (var time in splitTimes)
                                        {
                                            // The converted value is read as seconds. For example,
                                            // 3725 gives "|10205", with hours unpadded, and 725
                                            // gives "|1205"; any fractional part is dropped.
                                            var resultTime = CalculationsHandler.ConvertTime(time, handler.TimingAccuracy, ObriRio.DataAccessLayer.Competition.TimingAccuracy.HundredOfASecond);
                                            var tsLocal = TimeSpan.FromSeconds(resultTime);
                                            line += (tsLocal.Hours > 0) ?
                                                string.Format(@"|{0}{1:00}{2:00}", tsLocal.Hours, tsLocal.Minutes, tsLocal.Seconds) :
                                                string.Format(@"|{0:00}{1:00}", tsLocal.Minutes, tsLocal.Seconds);
                                        }
                                        fileWriter.WriteLine(line);
                                    }
                                    printedNo++;
                                }
                            }
                        }
                    }
                }
                try
                {
                    fileWriter.Close();
                    fileStream.Close();
                }
                catch { }
            }
            catch
            {
                if (filePath != "")
                {
                    try
                    {
                        // If the writer or stream was never created, the resulting exception here
                        // is swallowed and the delete is still attempted.
                        fileWriter.Close();
                        fileStream.Close();
                    }
                    catch { }
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch { }
                }
                throw;
            }
            return 0;
        }
    }
}
