/*
 * Writes one press paragraph per category that has any participants. Placings are written as
 * "place) name club time, " and the paragraph ends with a period. Flags choose which outsiders are
 * listed, a cutoff after bestCount places, comp numbers, first-name-first order, long club names,
 * total times or gaps to the first listed person, and how the category heading is built. When
 * there is no cutoff, DNF, disqualified and optionally DNS riders can be appended. An existing
 * file is replaced, and a failed write deletes the file and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;
using System.IO;

namespace ObriRio.PrintingEngine
{
    class PressResultsPrinter
    {
        public static int PrintPressResults(
            CategoryPrints[] catsToPrint,
            int bestCount,
            bool printAll,
            bool printCompNo,
            bool printTotalTimes,
            bool firstNameFirst,
            bool longClubNames,
            bool summaryLine,
            string filePath,
            bool includeDns,
            bool includeOutsiders,
            bool onlyOutsiders,
            bool combined,
            IPrintHandler handler)
        {
            //Write the races to file for the Press Robot..
            try
            {
                File.Delete(filePath);
            }
            catch { }
            // The file is opened before the try, so an open failure propagates without the cleanup
            // below.
            FileStream fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            StreamWriter fileWriter = new StreamWriter(fileStream, Encoding.Default);
            var timingAccuracy = (int)handler.TimingAccuracy;

            try
            {
                foreach (CategoryPrints cat in catsToPrint)
                {
                    if (cat.TotalCount >= 1)
                    {
                        // cat.OK is read in the order this call leaves it, and places are assigned
                        // in that order.
                        cat.SortLists(false, !includeOutsiders);
                        string length = string.Format("{0:0.00}", cat.Length);
                        // Later assignments override earlier ones. combined gives just the name;
                        // otherwise no summary line gives the name and length; otherwise
                        // onlyOutsiders uses outsider counts; otherwise the full counts are used.
                        // For example, a length of 12.5 formats as "12.50" using the current
                        // culture's decimal separator.
                        string startedDnfDisq = string.Format(handler.GetString("STARTED_DNF_DISQ.Text"), cat.Name, length, cat.StartedCount, cat.DnfCount, cat.DisqualifiedCount);
                        if (onlyOutsiders)
                            startedDnfDisq = string.Format(handler.GetString("STARTED_DNF_DISQ.Text"), cat.Name, length, cat.OutsidersStartedCount(), cat.OutsidersDnfCount(), cat.OutsidersDisqCount());
                        if (!summaryLine)
                            startedDnfDisq = string.Format(handler.GetString("CATEGORY_LENGTH.Text"), cat.Name, length);
                        if (combined)
                            startedDnfDisq = cat.Name;

                        if (summaryLine)
                        {
                            fileWriter.WriteLine(startedDnfDisq);
                            fileWriter.WriteLine("");
                        }
                        
                        // placeCounter rises for every listed person and curPlace is the place
                        // shown for ties. curMoney holds the last distinct time, lastMoney the
                        // index of the last listed person, and firstMoney the time of the first
                        // listed person.
                        int placeCounter = 1;
                        int curPlace = 0;
                        int curMoney = -1;
                        int lastMoney = -1;
                        int firstMoney = 0;
                        string fileOutput = "";
                        int participantCount = 0;
                        for (int i = 0; i < cat.OK.Count; i++)
                        {
                            Person person = cat.OK[i];
                            // With onlyOutsiders only outsiders are listed; otherwise outsiders
                            // are listed only when includeOutsiders is set.
                            if (!onlyOutsiders || person.Outsider >= 1)
                            {
                                if (includeOutsiders || person.Outsider <= 0 || onlyOutsiders)
                                {
                                    // Once bestCount people are listed, further people are added
                                    // only while they tie with the last listed time. For example,
                                    // with bestCount 3 and times 100, 110, 120, 120, 130, the
                                    // fourth person is listed as place 3 and the loop stops at
                                    // 130.
                                    if (placeCounter > bestCount && bestCount > 0)
                                    {
                                        //Hvis der sker brud.
                                        //Samme plads skal altid tages såfremt det er reglen i den pågældende type konkurrence (NCML og medlemsløb).
                                        if (i == 0 || cat.OK[lastMoney].ResultTime != person.ResultTime)
                                            break;
                                    }
                                    lastMoney = i;
                                    string name = person.Name;
                                    if (firstNameFirst)
                                        name = Utilities.FirstNameFirst(person.Name);
                                    string club = handler.GetLongClubName(person.Club, longClubNames, 100);
                                    string time = Utilities.GetTime(person.ResultTime, timingAccuracy, false);
                                    // The first listed person shows a full time and later ones
                                    // show "+" and the gap. For example, 3600 then 3650 gives a
                                    // gap of 50 formatted by GetTime.
                                    if (!printTotalTimes)
                                    {
                                        if (firstMoney == 0)
                                            firstMoney = person.ResultTime;
                                        else
                                            time = '+' + Utilities.GetTime(person.ResultTime - firstMoney, timingAccuracy, false, false, "");
                                    }
                                    // A tie reuses the previous place, but placeCounter still
                                    // rises. Times 100, 110, 110, 120 give places 1, 2, 2, 4.
                                    if (person.ResultTime == curMoney)
                                    {
                                        //This the same place, add to the fileOutput, but only raise one
                                        string outputString = String.Format("{0}) {1} {2} {3}, ", curPlace, name, club, time);
                                        if (printCompNo)
                                            outputString = String.Format("{0}) {1} {2} {3} {4}, ", curPlace, person.CompNo, name, club, time);
                                        fileOutput += outputString;
                                        participantCount++;
                                    }
                                    else
                                    {
                                        string outputString = String.Format("{0}) {1} {2} {3}, ", placeCounter, name, club, time);
                                        if (printCompNo)
                                            outputString = String.Format("{0}) {1} {2} {3} {4}, ", placeCounter, person.CompNo, name, club, time);
                                        fileOutput += outputString;
                                        participantCount++;
                                        curPlace = placeCounter;
                                        curMoney = person.ResultTime;
                                    }
                                    placeCounter++;
                                }
                            }
                        }
                        // The non-finisher lists are added only when there is no cutoff and
                        // printAll is set.
                        if (bestCount == 0 & printAll)
                        {
                            fileOutput += GetPressDataLine(cat.DidNotFinish, handler.GetString("DNF_SHORT2.Text"), firstNameFirst, printCompNo, longClubNames, onlyOutsiders, handler);
                            fileOutput += GetPressDataLine(cat.Disqualified, handler.GetString("DISQUALIFIED_SHORT2.Text"), firstNameFirst, printCompNo, longClubNames, onlyOutsiders, handler);
                            if (includeDns)
                                fileOutput += GetPressDataLine(cat.DidNotStart, handler.GetString("DNS_SHORT.Text"), firstNameFirst, printCompNo, longClubNames, onlyOutsiders, handler);
                        }
                        // Each entry ends with ", ": Trim drops the space, Remove drops the comma,
                        // and a period is added.
                        if (fileOutput.Length > 0)
                        {
                            //Trim end and remove ending comma
                            fileOutput = fileOutput.Trim();
                            fileOutput = fileOutput.Remove(fileOutput.Length - 1, 1);
                            fileOutput += ".";
                        }
                        // Without a summary line the paragraph gets the heading and the count of
                        // placed persons only; the non-finisher entries are not counted. With
                        // nobody listed it reads "heading (0): ".
                        fileOutput = summaryLine ? fileOutput : String.Format("{0} ({1}): {2}", startedDnfDisq, participantCount, fileOutput);
                        handler.PrintToFile(fileWriter, fileOutput);
                        handler.PrintToFile(fileWriter, "");
                    }
                }
            }
            catch
            {
                fileWriter.Close();
                fileStream.Close();
                try
                {
                    File.Delete(filePath);
                }
                catch { }
                throw;
            }
            fileWriter.Close();
            fileStream.Close();
            return 0;
        }
        /// <summary>
        /// With onlyOutsiders only persons with Outsider of 1 or more are kept; otherwise every
        /// outsider is skipped, whatever includeOutsiders is. Each entry ends with ", " so the
        /// caller's trimming can close the paragraph.
        /// </summary>
        static string GetPressDataLine(List<Person> persons, string text, bool firstNameFirst, bool printCompNo,
            bool longClubNames, bool onlyOutsiders, IPrintHandler handler)
        {
            string ret = "";
            foreach (Person pers in persons)
            {
                if (onlyOutsiders)
                {
                    if (pers.Outsider < 1)
                        continue;
                }
                else
                {
                    if (pers.Outsider > 0)
                        continue;
                }
                string name = pers.Name;
                if (firstNameFirst)
                    name = Utilities.FirstNameFirst(pers.Name);
                string club = handler.GetLongClubName(pers.Club, longClubNames, 100);
                string data = String.Format("{0}, {1}, {2}, ", name, club, text);
                if (printCompNo)
                    data = String.Format("{0} {1}, {2}, {3}, ", pers.CompNo, name, club, text);
                ret += data;
            }
            return ret;
        }
    }
}
