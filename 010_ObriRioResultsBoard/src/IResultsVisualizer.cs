/*
 * Declares what a results display must supply: a sink for rendered result text and index-based
 * access to categories, courses and a match handler.
 */
using ObriRio.CommunicationClasses;
using ObriRio.DanishClubMatch;
using ObriRio.DataAccessLayer;

namespace ObriRio.ResultsBoard
{
    public interface IResultsVisualizer
    {
        void ShowResults(string results);
        MatchHandler GetMatchHandler();
        int GetCategoryCount();
        int GetCourseCount();
        CategoryPrints GetCategoryPrints(int index);
        Course GetCourse(int index);
    }
}
