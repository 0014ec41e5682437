/*
 * Writes a fixed-width text results file in code page 437, one line per person, ending in CRLF.
 * Each line joins a 6-character id, a 23-character name, an 8-character club, a 10-character class
 * or course, and a 6-character time or status code. For each category CheckForDisqProposalAndOpen
 * runs first. It throws while disqualification proposals or open entries remain, and the export
 * then stops and deletes the file. Within a category persons are written from the OK,
 * did-not-start, did-not-finish and disqualified lists in that order, each filtered by the
 * outsider options.
 */
namespace ObriRio.PrintingEngine
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.IO;

    using ObriRio.CalculationManager;
    using ObriRio.DataAccessLayer;
    using ObriRio.UtilityClasses;
    using ObriRio.CommunicationClasses;

    internal class SslPrinter
    {
        public static int PrintSslResults(CategoryPrints[] catsToPrint, string filePath, bool includeOutsiders, bool onlyOutsiders, bool byCourses, IPrintHandler handler)
        {
            try
            {
                File.Delete(filePath);
            }
            catch
            { }

            // The stream is opened outside the try, so a failure to open reaches the caller
            // directly, without the cleanup and delete.
            FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            StreamWriter file = new StreamWriter(fs, Encoding.GetEncoding("437"));
            try
            {
                foreach (CategoryPrints cp in catsToPrint)
                {
                    CheckForDisqProposalAndOpen(cp, handler);
                    // Validation comes before sorting, so a category that fails the check throws
                    // before its lists are sorted or any of its lines are written.
                    cp.SortLists();

                    foreach (Person p in cp.OK)
                    {
                        // onlyOutsiders takes priority: it keeps only persons with Outsider of 1
                        // or more and ignores includeOutsiders. Without it, outsiders are dropped
                        // unless includeOutsiders is set. The same filter repeats for each list
                        // below.
                        if (onlyOutsiders)
                        {
                            if (p.Outsider < 1)
                                continue;
                        }
                        else
                        {
                            if (p.Outsider > 0 && !includeOutsiders)
                                continue;
                        }
                        file.Write(GetSslFileLine(p, cp, handler, byCourses));
                    }

                    foreach (Person p in cp.DidNotStart)
                    {
                        if (onlyOutsiders)
                        {
                            if (p.Outsider < 1)
                                continue;
                        }
                        else
                        {
                            if (p.Outsider > 0 && !includeOutsiders)
                                continue;
                        }

                        file.Write(GetSslFileLine(p, cp, handler, byCourses));
                    }

                    foreach (Person p in cp.DidNotFinish)
                    {
                        if (onlyOutsiders)
                        {
                            if (p.Outsider < 1)
                                continue;
                        }
                        else
                        {
                            if (p.Outsider > 0 && !includeOutsiders)
                                continue;
                        }
                        
                        file.Write(GetSslFileLine(p, cp, handler, byCourses));
                    }

                    foreach (Person p in cp.Disqualified)
                    {
                        if (onlyOutsiders)
                        {
                            if (p.Outsider < 1)
                                continue;
                        }
                        else
                        {
                            if (p.Outsider > 0 && !includeOutsiders)
                                continue;
                        }

                        file.Write(GetSslFileLine(p, cp, handler, byCourses));
                    }
                }
            }
            catch
            {
                // On any failure, including the check's exception, the handles are closed so the
                // partial file can be deleted. The exception is then rethrown unchanged.
                file.Close();
                fs.Close();
                try
                {
                    File.Delete(filePath);
                }
                catch
                { }
                throw;
            }
            file.Close();
            fs.Close();
            return 0;
        }

        private static void CheckForDisqProposalAndOpen(CategoryPrints cp, IPrintHandler handler)
        {
            // Disqualification proposals are checked before open entries, so a category with both
            // reports the proposal message. Either message is formatted with the category name.
            if (cp.DisqProposalCount > 0)
            {
                // The message is prefixed with "ObriRioPro" ahead of the localized text.
                string error = "ObriRioPro" + String.Format((handler.GetString("DISQ_PROPOSAL_STILL_EXISTS.Text")), cp.Name);
                throw new Exception(error);
            }
            if (cp.OpenCount > 0)
            {
                string error = "ObriRioPro" + String.Format((handler.GetString("OPEN_STILL_EXISTS.Text")), cp.Name);
                throw new Exception(error);
            }
        }

        private static string GetSslFileLine(Person p, CategoryPrints cp, IPrintHandler handler, bool byCourses)
        {
            string dbId;
            int i = p.License;
            dbId = i.ToString();
            // Licenses with six or more digits are cut to their first six, so 1234567 gives
            // "123456". Shorter ones are zero-padded, so 42 gives "000042".
            if (dbId.Length >= 6)
            {
                int license = p.License;
                dbId = license.ToString().Substring(0, 6);
            }
            else
            {
                dbId = String.Format("{0:000000}", p.License);
            }
            string name = p.Name;
            // Names longer than 23 characters are cut. Shorter names are left-aligned and padded
            // with spaces to exactly 23. Club and class below follow the same rule at 8 and 10
            // characters.
            if (p.Name.Length >= 23)
            {
                name = p.Name.Substring(0, 23);
            }
            else
            {
                name = String.Format("{0,-23}", p.Name); 
            }

            string club = p.Club;
            if (p.Club.Length >= 8)
            {
                club = p.Club.Substring(0, 8);
            }
            else
            {
                club = String.Format("{0,-8}", p.Club);
            }

            string cl = cp.Name;
            if (cp.Name.Length >= 10)
            {
                cl = cp.Name.Substring(0, 10);
            }
            else
            {
                cl = String.Format("{0,-10}", cp.Name);
            }
            // In course mode the class field is replaced by the person's course name when it is
            // not blank. Otherwise the category name stays.
            if (byCourses)
            {
                string c = cp.GetCourseOfPerson(p);
                if (!String.IsNullOrWhiteSpace(c))
                {
                    if (c.Length >= 10)
                    {
                        cl = c.Substring(0, 10);
                    }
                    else
                    {
                        cl = String.Format("{0,-10}", c);
                    }
                }
            }

            string resultTime = "";
            // The status codes are six characters wide, the same width as the time field. A person
            // whose status is NotSet gets the same code as one who did not start.
            if (p.CheckingStatus == (int)Status.Disqualified || p.CheckingStatus == (int)Status.MissingPunch)
            {
                resultTime = "HYL   ";
            }
            else if (p.CheckingStatus == (int)Status.DidNotFinish)
            {
                resultTime = "KES   ";
            }
            else if (p.CheckingStatus == (int)Status.DidNotStart || p.CheckingStatus == (int)Status.NotSet)
            {
                resultTime = "EIL   ";
            }
            else
            {
                // The result time is converted to whole seconds and written as hhmmss, so 3725
                // seconds becomes 01:02:05 and is written "010205".
                int resultTimeSec = CalculationsHandler.ConvertTime(p.ResultTime, handler.TimingAccuracy, Competition.TimingAccuracy.Second);
                TimeSpan resultTimeSpan = TimeSpan.FromSeconds(resultTimeSec);
                resultTime = string.Format("{0:00}{1:00}{2:00}", resultTimeSpan.Hours, resultTimeSpan.Minutes, resultTimeSpan.Seconds);
            }

            // The fields are joined with no separators, which gives 53 characters before the CRLF
            // when every field has its nominal width.
            string line = String.Format("{0}{1}{2}{3}{4}\r\n", dbId, name, club, cl, resultTime);
            return line;
        }
    }
}
