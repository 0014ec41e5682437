/*
 * Declares the callbacks through which a results recalculation reports progress to its caller.
 * Through the same callbacks it asks the caller whether saving is allowed, reports read or save
 * errors and completion, and fetches language strings. The boolean from CanSave is the caller's
 * decision, given the recalculation report text.
 */
namespace ObriRio.PreRaceClient
{
    public interface IResultsRecalculatorObserver
    {
        /// <summary>
        /// Progress event for recalculation engine
        /// </summary>
        /// <param name="count">Total steps in progress</param>
        /// <param name="message">Message displayed in progress window</param>
        void Progress(int count, string message);

        /// <summary>
        /// Step event for recalculation engine
        /// </summary>
        void Step();

        /// <summary>
        /// Done event for recalculation engine
        /// </summary>
        /// <param name="changesMade">Result saved when <c>true</c>, 
        /// otherwise result read-only since there were no changes</param>
        void Done(bool changesMade);

        /// <summary>
        /// Determine if result is allowed to be saved after recalculations
        /// </summary>
        /// <param name="report">Report from recalculation engine</param>
        bool CanSave(string report);

        /// <summary>
        /// Error event for recalculation engine
        /// </summary>
        /// <param name="errorMessage">error message</param>
        /// <param name="saveError">true when error occurred on saving results, false on read error</param>
        void Error(string errorMessage, bool saveError);

        /// <summary>
        /// Gets language string for given name
        /// </summary>
        /// <param name="name">the name for language string</param>
        /// <returns>language string</returns>
        string GetLanguageString(string name);
    }
}
