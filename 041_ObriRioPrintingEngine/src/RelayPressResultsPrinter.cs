/*
 * Writes a plain-text press summary: the organizer with the competition date, the competition
 * name, then one line per category. Each line holds the category name, total course length, counts
 * in parentheses, a colon, and the team results joined by commas. GetResult builds each team entry
 * from the category's final results, and empty entries are skipped, so no stray commas appear.
 * Ranked teams list every leg runner with time and leg place; unranked teams appear only with
 * printAll.
 */
using System;
using System.Collections.Generic;
using ObriRio.CalculationManager.Relay;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;

namespace ObriRio.PrintingEngine
{
    public class RelayPressResultsPrinter
    {
        /// <summary>
        /// Returns 0 on every path. Nothing is written when FilePrinter.Create returns null, and an
        /// exception closes the file with Close(true) without being passed on.
        /// </summary>
        public static int PrintPressResults(CategoryPrints[] catsToPrint, int bestCount, bool printAll,
                                            bool firstNameFirst, bool longClubNames, Competition competition,
                                            string filePath, IPrintHandler handler)
        {
            FilePrinter resultFile = FilePrinter.Create(filePath, "", handler, false);
            if (resultFile == null)
            {
                return 0;
            }

            try
            {
                int accuracy = (int)competition.GetTimingAccuracy();

                resultFile.Write(competition.Organizer + " " + competition.CompetitionDate.ToShortDateString());
                resultFile.Write(competition.Name);

                foreach (CategoryPrints category in catsToPrint)
                {
                    // With an empty course length the line carries two spaces after the category
                    // name. A category with no printable teams still gets its line, ending in ":
                    // ".
                    string oneCatLine = category.Name + " ";
                    oneCatLine += GetCourseLength(category) + " ";
                    oneCatLine += GetCompetitorCounts(category) + ": ";
                    List<TeamFinalResult> results = category.GetTeamFinalResults();

                    // firstTime puts ", " only between non-empty entries, so skipped teams leave
                    // no gap in the list.
                    bool firstTime = true;
                    foreach (TeamFinalResult result in results)
                    {
                        string temp = GetResult(result, longClubNames, firstNameFirst, printAll, 
                                                    bestCount, accuracy, handler);

                        if (temp != "")
                        {
                            if (firstTime)
                            {
                                firstTime = false;
                                oneCatLine += temp;
                            }
                            else
                            {
                                oneCatLine += ", " + temp;
                            }
                        }
                    }

                    resultFile.Write(oneCatLine);
                }

                resultFile.Close(false);
            }
            catch (Exception e)
            {
                resultFile.Close(true);
            }

            return 0;
        }

        private static string GetCourseLength(CategoryPrints category)
        {
            string courseLength = "";
            // The leg lengths are summed and printed with one decimal using the current culture,
            // for example 5.2 + 6.1 + 7.0 gives "18.3 km". The text is empty when there are no
            // legs or the total is 0.
            List<double>  lengths = category.GetCourseLengthsOfLegs();

            if (lengths.Count > 0)
            {
                double totalLength = 0;
                foreach (double length in lengths)
                {
                    totalLength += length;
                }

                if (totalLength > 0)
                {
                    courseLength = string.Format("{0:0.0} km", totalLength); 
                }
            }
           
            return courseLength;
        }

        private static string GetCompetitorCounts(CategoryPrints category)
        {
            return string.Format("({0},{1},{2})", category.StartedCount, category.DnfCount, category.DnfCount);
        }

        private static string GetResult(TeamFinalResult result, bool longClubNames, bool firstNameFirst, bool printAll, 
                                        int bestCount, int accuracy, IPrintHandler handler)
        {
            // Teams with status 5 or 0 return an empty string even when printAll is set.
            if ((result.Team.CheckingStatus == 5) 
                || (result.Team.CheckingStatus == 0))
            {
                return "";
            }

            string oneRes = "";
            string club = result.Team.ClubName;
            if (longClubNames)
            {
                club = handler.GetLongClubName(club, false);
            }

            if (result.Team.TeamNo > 0)
            {
                club += " " + result.Team.TeamNo.ToString();
            }

            if (result.Position > 0)
            {
                // A bestCount of 0 or less prints every ranked team. Otherwise only positions up
                // to bestCount appear, so with bestCount 3, position 4 returns an empty string.
                if (((bestCount > 0) && (result.Position <= bestCount)) || (bestCount <= 0))
                {
                    string teamTimeStr = Utilities.GetTime(result.Team.ResultTime, accuracy, false);

                    // Colons in the team time and in each leg time are replaced by periods, and
                    // the leg runners follow inside the parentheses.
                    oneRes = result.Position.ToString() + ") " + club + " " + teamTimeStr.Replace(":", ".") + " (";

                    bool firstTime = true; 
                    foreach (LegResult legResult in result.LegResults)
                    {
                        string legResStr = "";
                        string name = legResult.Person.Name;
                        if (firstNameFirst)
                        {
                            name = Utilities.FirstNameFirst(name);
                        }
                        legResStr = name;
                        // The leg time is added only when ResultTime is positive, and "/place"
                        // only when LegPosition is positive. A runner with neither appears as the
                        // name alone.
                        if (legResult.Person.ResultTime > 0)
                        {
                            legResStr += " " + Utilities.GetTime(legResult.Person.ResultTime, accuracy, false).Replace(":", ".");
                        }

                        if (legResult.LegPosition > 0)
                        {
                            legResStr += "/" + legResult.LegPosition.ToString();
                        }

                        if (firstTime)
                        {
                            firstTime = false;
                            oneRes += legResStr;
                        }
                        else
                        {
                            oneRes += ", " + legResStr;
                        }
                    }
                    oneRes += ")";
                }
            }
            else if (printAll)
            {
                // Unranked teams, with a position of 0 or less, appear only with printAll, as the
                // club followed by the team status text and without leg details.
                oneRes = string.Format("{0} {1}", club, handler.GetPersonStatusText(result.Team.CheckingStatus, 0));
            }

            return oneRes;

        }
    }
}
