/*
 * Builds one fixed-width text line for a competitor's result. For OK and timing-error results it
 * takes the position and the gap to the best time from the category. For DNF and disqualified
 * results it uses a status text from the language provider. Both line layouts start with the same
 * category, position, name and club columns.
 */
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultsBoard
{
    internal class ResultFormatter
    {
        /// <summary>
        /// The constructor is private because the class only offers static methods.
        /// </summary>
        private ResultFormatter()
        {
        }

        public static string FormatNewResultLine(CategoryPrints cp, Person p, bool includeOutsidersInResults, ILanguageProvider langProvider,
            bool longClubNames, Competition.TimingAccuracy timingAccuracy)
        {
            string s = "";

            // Any other status returns an empty string.
            if (p.CheckingStatus == CheckingStatus.OK || p.CheckingStatus == CheckingStatus.Open)
            {
                // Insert corrent position.
                int pos = cp.GetPersonPosition(p, includeOutsidersInResults, true);

                // Differences.
                int diffToBestTime = cp.GetDiffToBest(p, includeOutsidersInResults, true);

                s = OkFormat(cp.Name, pos, p.Name, p.Club, p.ResultTime, p.CheckingStatus, diffToBestTime, longClubNames, timingAccuracy);
            }
            else if (p.CheckingStatus == CheckingStatus.NoFinish) // DNF
            {
                s = NotOkFormat(cp.Name, p.Name, p.Club, p.ResultTime, langProvider.GetString("STATUS_DNF2.Text"), longClubNames, timingAccuracy);
            }
            else if (p.CheckingStatus == CheckingStatus.Disqualified) // DQ's
            {
                s = NotOkFormat(cp.Name, p.Name, p.Club, p.ResultTime, langProvider.GetString("STATUS_DISQUALIFIED2.Text"), longClubNames, timingAccuracy);
            }

            return s;
        }

        private static string NotOkFormat(string catName, string personName, string personClub, int time, string statusText, bool longClubNames,
            Competition.TimingAccuracy timingAccuracy)
        {
            // The position column holds "-", followed by the name, the club (9 or 30 wide), the
            // time and the status text right-aligned in 9. Alignment only pads, so longer names or
            // clubs push the later columns to the right.
            string format = "{0,-9} {1,4}  {2,-30} {3,-9} {4}  {5,9}";
            if (longClubNames)
                format = "{0,-9} {1,4}  {2,-30} {3,-30} {4}  {5,9}";

            string line = string.Format(format, catName, "-", personName, personClub, Utilities.FormatTimeToMaxLength(time, (int)timingAccuracy, false, " "),
                statusText);

            return line;
        }
        private static string OkFormat(string catName, int pos, string personName, string personClub, int time, int checkingStatus,
            int diffToBestTime, bool longClubNames, Competition.TimingAccuracy timingAccuracy)
        {
            string tchar = " ";
            // A question mark after the time marks a timing error.
            if (checkingStatus == CheckingStatus.Open)
                tchar = "?";

            // A placed runner gets a position such as "   3.", while an unplaced one gets "   - ".
            // The trailing space keeps the name column at the same start.
            string sPos = "-";
            string sPos2 = " ";
            if (pos > 0)
            {
                sPos = pos.ToString();
                sPos2 = ".";
            }

            string format = "{0,-9} {1,4}{2} {3,-30} {4,-9} {5}{6}";
            if (longClubNames)
                format = "{0,-9} {1,4}{2} {3,-30} {4,-30} {5}{6}";

            string line = string.Format(format, catName, sPos, sPos2, personName, personClub, Utilities.FormatTimeToMaxLength(time, (int)timingAccuracy, false, " "),
                tchar);

            // Only a positive gap is appended, so the leader's line ends at the time. The "+"
            // argument is passed only for a placed runner.
            if (diffToBestTime > 0)
            {
                string diff = "";
                if (pos > 0)
                    diff = "+";
                diff = Utilities.FormatTimeToMaxLength(diffToBestTime, (int)timingAccuracy, false, diff);

                return (line + " " + diff);
            }

            return line;
        }

    }
}
