/*
 * Builds one fixed-width text line per competitor. The person's checking status picks the layout.
 * Ok and unchecked persons get their position and their difference to the best time from the
 * category. Did-not-finish and disqualified persons get "-" and a localized status text instead.
 * Any other status yields an empty string. The club column is 9 or 30 characters wide depending on
 * longClubNames, and all times go through Utilities.FormatTimeToMaxLength with the given timing
 * accuracy.
 */
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;

namespace ObriRio.ResultsBoard
{
    class ResultFormatter
    {
        /// <summary>
        /// The private constructor stops instances being created outside the class, so callers use
        /// only the static members.
        /// </summary>
        private ResultFormatter()
        {

        }

        public static string FormatNewResultLine(CategoryPrints cp, Person p, bool includeOutsidersInResults, ILanguageProvider langProvider, bool longClubNames, Competition.TimingAccuracy timingAccuracy)
        {
            string resultRow = "";

            // Unchecked persons share the ok layout, and OkFormat marks them with "?" after the
            // time.
            if (p.CheckingStatus == (int)CheckingStatus.Ok || p.CheckingStatus == (int)CheckingStatus.Unchecked)
            {
                int pos = cp.GetPersonPosition(p, includeOutsidersInResults);
                int diffToBestTime = cp.GetDiffToBest(p, includeOutsidersInResults);
                resultRow = OkFormat(cp.Name, pos, p.Name, p.Club, p.ResultTime, p.CheckingStatus, diffToBestTime, longClubNames, timingAccuracy);
            }
            else if (p.CheckingStatus == (int)CheckingStatus.DidNoFinish)
            {
                resultRow = NotOkFormat(cp.Name, p.Name, p.Club, p.ResultTime, langProvider.GetString("STATUS_DNF2.Text"), longClubNames, timingAccuracy);
            }
            else if (p.CheckingStatus == (int)CheckingStatus.Disqualified)
            {
                resultRow = NotOkFormat(cp.Name, p.Name, p.Club, p.ResultTime, langProvider.GetString("STATUS_DISQUALIFIED2.Text"), longClubNames, timingAccuracy);
            }

            // Statuses other than the three handled above fall through and return "".
            return resultRow;
        }

        private static string NotOkFormat(string catName, string personName, string personClub, int time, string statusText, bool longClubNames, Competition.TimingAccuracy timingAccuracy)
        {
            // The fields are: category left-aligned in 9, "-" right-aligned in 4, name in 30, club
            // in 9, the time, then the status text right-aligned in 9.
            string notOkFormatString = "{0,-9} {1,4}  {2,-30} {3,-9} {4}  {5,9}";

            if (longClubNames)
            {
                notOkFormatString = "{0,-9} {1,4}  {2,-30} {3,-30} {4}  {5,9}";
            }

            return string.Format(notOkFormatString,
                catName,
                "-",
                personName,
                personClub,
                Utilities.FormatTimeToMaxLength(time, (int)timingAccuracy, false, " "),
                statusText);
        }

        private static string OkFormat(string catName, int pos, string personName, string personClub, int time, int checkingStatus, int diffToBestTime, bool longClubNames, Competition.TimingAccuracy timingAccuracy)
        {
            string checkingStatusMark = " ";

            if (checkingStatus == (int)CheckingStatus.Unchecked)
            {
                checkingStatusMark = "?";
            }

            string posString = "-";
            string positionMarker = " ";

            // A position of zero or less prints "-" with a blank marker. For example, position 3
            // renders as "   3." and position 0 as "   - ", so both columns keep the same width.
            if (pos > 0)
            {
                posString = pos.ToString();
                positionMarker = ".";
            }

            string okFormatString = "{0,-9} {1,4}{2} {3,-30} {4,-9} {5}{6}";

            if (longClubNames)
            {
                okFormatString = "{0,-9} {1,4}{2} {3,-30} {4,-30} {5}{6}";
            }

            string resultRow = string.Format(okFormatString, catName, posString, positionMarker, personName, personClub, Utilities.FormatTimeToMaxLength(time, (int)timingAccuracy, false, " "), checkingStatusMark);

            // Nothing is appended when the difference is zero or less. The sign passed for
            // formatting is "+" only when the person has a real position, and empty otherwise.
            if (diffToBestTime > 0)
            {
                string sign = "";
                if (pos > 0)
                    sign = "+";

                string diffString = Utilities.FormatTimeToMaxLength(diffToBestTime, (int)timingAccuracy, false, sign);
                resultRow = string.Format("{0} {1}", resultRow, diffString);
            }

            return resultRow;
        }
    }
}
