/*
 * Writes split times for the selected categories to a text file. Each category becomes a "#" line
 * with its name, followed by one line per ranked runner holding the rank, name and "|"-separated
 * splits in compact minutes-and-seconds form. The file is recreated on each call and written in
 * the default encoding. If anything throws, the streams are closed, the file is deleted and the
 * exception is passed on.
 */
using System;
using System.IO;
using System.Text;

using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    internal class OGraphAppletPrinter
    {
        public static int PrintOGraphApplet(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults, IPrintHandler handler)
        {
            try
            {
                // Failure to delete is ignored; the file is then opened for append, which creates
                // it when missing.
                File.Delete(filePath);
            }
            catch{}
            
            FileStream file = null;
            StreamWriter sw = null;

            try
            {
                file = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                sw = new StreamWriter(file, Encoding.Default);

                foreach (CategoryPrints cp in catsToPrint)
                {
                    // Categories with no OK runners are skipped entirely.
                    if (cp.OkCount >= 1)
                    {
                        cp.PrepareSplitTimes(true, includeOutsidersInResults); // prepare split times to contain dnf and dq persons

                        sw.WriteLine("#" + cp.Name); // print category name

                        // Only runners that are written consume a rank, so skipped runners leave
                        // no gaps.
                        int rankingCounter = 1;
                        foreach (Person p in cp.OK)
                        {
                            // Only runners whose checking status is InHand are written; outsiders
                            // are also skipped unless they are included.
                            if (p.CheckingStatus != CheckingStatuses.InHand)
                            {
                                continue;
                            }
                            if (p.Outsider > 0 && !includeOutsidersInResults)
                            {
                                continue;
                            }
                            string line = rankingCounter.ToString() + " " + p.Name;

                            int[] splits = cp.GetPersonSplitTimes(p);

                            if (splits == null || splits.Length < 1)
                            {
                                // A runner without splits gets a single placeholder field.
                                sw.WriteLine(line + "|0000");
                            }
                            else
                            {
                                foreach (int split in splits)
                                {
                                    // Each split is converted from the handler's timing accuracy
                                    // to whole seconds before formatting.
                                    int conv = CalculationsHandler.ConvertTime(split, handler.TimingAccuracy, Competition.TimingAccuracy.Second);

                                    TimeSpan ts = TimeSpan.FromSeconds(conv);
                                    // Hours print without padding before two-digit minutes and
                                    // seconds, for example 3725 s gives "|10205". Without hours
                                    // only minutes and seconds print, so 754 s gives "|1234".
                                    if (ts.Hours > 0)
                                    {
                                        line += String.Format("|{0}{1:00}{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                                    }
                                    else
                                    {
                                        line += String.Format("|{0:00}{1:00}", ts.Minutes, ts.Seconds);
                                    }
                                }
                                sw.WriteLine(line);
                            }
                            rankingCounter++;
                        }
                    }
                }
                // close streams
                try
                {
                    sw.Close();
                    file.Close();
                }
                catch { }
            }
            catch
            {
                if (filePath != "")
                {
                    // The inner try also absorbs the error when a stream was never created because
                    // opening failed.
                    try
                    {
                        sw.Close();
                        file.Close();
                    }
                    catch { }

                    // delete file if print fails
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch { }
                }
                throw;
            }

            // Returns 0 on success; failures surface as the rethrown exception.
            return 0;
        }
    }
}
