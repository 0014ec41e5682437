/*
 * Declares the callbacks that database-saving code uses to talk to the main window. It pulls
 * competitors to save one at a time until null comes back, and reports each one as saved, failed
 * or unsaveable for lack of a connection. It also asks whether the window is busy printing and how
 * split times should be printed.
 */
using ObriRio.UtilityClasses;
using System;

namespace ObriRio.FinishClient
{
    /// <summary>
    /// The reporting methods return bool, so the main window can answer each report, and
    /// ErrorOccurred takes logOnly to tell a report meant only for the log from one shown to staff.
    /// </summary>
    public interface IDbWriteObserver
    {
        /// <summary>
        /// Asks from the main window which competitor should be saved to the database. If there are no competitor
        /// needing saving, return null.
        /// </summary>
        /// <remarks>
        /// Save to the database: Save this saved competitor to the database. The competitors must be saved in the correct order.
        /// - If this was a leg-competitor in a multiple course competition, the performance number must be checked against the performance of the other legs.
        /// - If this is an extra punched competitor there can't be another saved punch with the same card no with earlier time punched as the current one.
        /// </remarks>
        CompetitorInfo GetCompetitor();
        
        /// <summary>
        /// Reporting of an error happened when trying to save a competitor to the database.
        /// </summary>
        bool ErrorOccurred(CompetitorInfo competitor, Exception e, bool logOnly);


        /// <summary>
        /// Queering if the main window is currently saving something to the database. If the main window can still accept the
        /// new competitors and store them to be saved later when the prior other competitors have been handled first, just
        /// assume that the system is not yet frozen. Print normally.
        /// </summary>
        bool Printing();

        /// <summary>
        /// Reporting of the competitor having been saved OK.
        /// </summary>
        bool CompetitorSaved(CompetitorInfo competitor);

        /// <summary>
        /// Reporting that not all competitors can be handled anymore because there is no connection.
        /// </summary>
        bool NoConnection(CompetitorInfo competitor);

        /// <summary>
        /// Asks from the main window should the split times be printed.
        /// </summary>
        void PrintSplitTimes(out CardReaderControl.EPrintingPreferences print, out bool errorsToPaper);
    }
}
