/*
 * Declares callbacks for reporting progress, errors and completion, plus one that returns a random
 * number within given bounds.
 */
namespace ObriRio.PreRaceClient
{
    public interface ICourseDistributorObserver
    {
        void SetProgress(string header, int steps);
        void Step();
        bool Error(string message);
        void Finished();
        int Random(int min, int max);
    }
}
