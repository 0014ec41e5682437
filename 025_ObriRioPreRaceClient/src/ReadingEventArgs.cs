/*
 * Progress data a competitor reader or writer hands to its ReadingProgress callback: an empty
 * step tick, an error code for a failed read, or the final counters of an import together with the
 * list of lines that were not taken.
 */
using System;

namespace ObriRio.PreRaceClient
{
    public class ReadingEventArgs : EventArgs
    {
        /// <summary>
        /// Set by the parameterless constructor: the event only advances the progress bar.
        /// </summary>
        public bool isStepProgressEvent;
        public int addedCompetitorsCount;
        public int notAddedCompetitorsCount;
        public int modifiedCompetitorsCount;
        public int notModifiedCompetitorsCount;
        /// <summary>
        /// Rows that could not be read as a competitor at all.
        /// </summary>
        public int ignoredLinesCount;
        /// <summary>
        /// Comma separated line numbers, each followed by a comma.
        /// </summary>
        public string skippedLines = "";
        /// <summary>
        /// Set when lines were rejected, so the import log holds entries worth showing.
        /// </summary>
        public bool containsReport;
        /// <summary>
        /// Error code for ErrorHandler.ReportError when the read failed.
        /// </summary>
        public int errorCode;

        public ReadingEventArgs()
        {
            isStepProgressEvent = true;
        }

        public ReadingEventArgs(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public ReadingEventArgs(int addedCount, int notAddedCount, int invalidCount, int updatedCount, int notUpdatedCount, string failedList)
        {
            addedCompetitorsCount = addedCount;
            notAddedCompetitorsCount = notAddedCount;
            ignoredLinesCount = invalidCount;
            modifiedCompetitorsCount = updatedCount;
            notModifiedCompetitorsCount = notUpdatedCount;
            skippedLines = failedList ?? "";
            containsReport = skippedLines != "" || notAddedCount > 0 || invalidCount > 0 || notUpdatedCount > 0;
        }
    }
}
