/*
 * Declares a team import entry point and the observer it reports to. The observer supplies the
 * file to process and receives a step count, per-step ticks, errors and log entries, then the
 * final report with a success flag.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Import
{
    public interface ITeamImport
    {
        bool Start(
            ITeamImportObserver observer,
            ImportSettings settings,
            CompetitionDatabase db,
            ILanguageProvider language,
            int demoTeamCount,
            bool setNewTeamsAsLateRegistered);
    }

    public interface ITeamImportObserver
    {
        void Steps(int stepCount);
        void Step();
        void Finished(ImportReport report, bool success);
        void Error(System.Exception e);
        void Log(string method, System.Exception e);
        string GetFileToProcess();
    }
}
