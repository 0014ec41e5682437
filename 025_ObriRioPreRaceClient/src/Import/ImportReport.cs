/*
 * Collects the results of a team import: report lines and counts of added, not added, invalid and
 * modified teams.
 */
using System.Collections.Generic;

namespace ObriRio.PreRaceClient.Import
{
    public class ImportReport
    {
        public List<string> ReportLines { get; private set; }
        public int AddedTeams { get; set; }
        public int NotAddedTeams { get; set; }
        public int InvalidTeams { get; set; }
        public int ModifiedTeams { get; set; }
        public ImportReport()
        {
            // Starts empty so lines can be added without a null check; the list itself cannot be
            // replaced from outside.
            ReportLines = new List<string>();
        }
    }
}
