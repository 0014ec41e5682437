/*
 * Formats names shown in lists: a team is its club's name followed by the team's number when the
 * club has numbered teams (as Team.ToString() shows it).
 */
namespace ObriRio.UtilityClasses
{
    public static class TextFormatters
    {
        public static string FormatTeamName(string clubName, int teamNo)
        {
            if (teamNo > 0) { return clubName + " " + teamNo; }
            return clubName;
        }
    }
}
