/*
 * Holds a single results shower, built once by AbstractResultsShowerBase.CreatobriRioShower from
 * the board settings, visualizer, language, club and layout data, timing accuracy, outsider
 * options, competition and server address. Start then runs it.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.DanishClubMatch;
using ObriRio.CommunicationClasses;

namespace ObriRio.ResultsBoard
{
    public class ResultsShowerThread
    {
        private AbstractResultsShowerBase resultsShower;

        public ResultsShowerThread(ResultsBoardSettings settings, IResultsVisualizer visualizer, ILogProvider logProvider, string languageCode,
            string applicationStartupPath, Dictionary<string, string> clubs, Dictionary<string, Dictionary<int, int[]>> printLayouts, Competition.TimingAccuracy timingAccuracy, bool includeOutsiders, string outsidersText,
            Competition competition, string serverIpAddress)
        {
            resultsShower = AbstractResultsShowerBase.CreatobriRioShower(settings, visualizer, logProvider, languageCode, applicationStartupPath, clubs, printLayouts, timingAccuracy, includeOutsiders,
                outsidersText, competition, serverIpAddress);
        }

        public void Start()
        {
            // Run executes on the calling thread. CoursobriRioShower.Run, for example, returns
            // only when it has no items, so Start normally does not return.
            resultsShower.Run();
        }
    }
}
