using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.AnnouncerClient.Relay;

namespace ObriRio.AnnouncerClient
{
    /// <summary>
    /// Interface for observer implementing class.
    /// </summary>
    public interface IDataObserver
    {
        /// <summary>
        /// Invokes ShowStartingPersons() in FormResultsMain.
        /// </summary>
        /// <param name="persons">List of persons starting.</param>
        void StartingPersons(List<string> persons);

        /// <summary>
        /// Invokes ShowTopResults() in FormResultsMain
        /// </summary>
        /// <param name="formattedResults">Formatted .ert code string.</param>
        /// <param name="resultType">Identifies the type of result message.</param>
        void ShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType);

        /// <summary>
        /// Invokes ShowBottomResults() in FormResultsMain
        /// </summary>
        /// <param name="formattedResults">Formatted .ert code string.</param>
        /// <param name="resultType">Identifies the type of result message.</param>
        void ShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType);

        /// <summary>
        /// Invokes ShowFinalResults() in FormResultsMain.
        /// </summary>
        /// <param name="p">Person object.</param>
        /// <param name="currentDayPosition">Position of the current day.</param>
        /// <param name="totalPosition">Total position.</param>
        /// <param name="category">Category.</param>
        /// <param name="currentDayDifference">Difference of the current day.</param>
        /// <param name="totalDifference">Total difference.</param>
        /// <param name="currentDayTime">Time of the current day.</param>
        /// <param name="totalTime">Total time.</param>
        /// <param name="eventTimeStamp">Time stamp of the event.</param>
        /// <param name="multiday">Whether the race is a multi-day race.</param>
        void ShowFinalResults(Person p, int currentDayPosition, int totalPosition, string category, int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday);

        /// <summary>
        /// Invokes ShowSplitTime() in FormResultsMain.
        /// </summary>
        /// <param name="p">Person object.</param>
        /// <param name="position">Position.</param>
        /// <param name="category">Category string.</param>
        /// <param name="difference">Time in seconds ahead of preceding person.</param>
        /// <param name="timePoint">Name of time point.</param>
        /// <param name="splitPointOrder">Id of split point (timepoint)</param>
        /// <param name="cardNo">Card number of the person.</param>
        /// <param name="eventTimeStamp">Time stamp of the event.</param>
        void ShowSplitTime(Person p, int position, string category, int difference, string timePoint, int splitPointOrder, int cardNo, long eventTimeStamp);

        /// <summary>
        /// Shows a relay team's passing of a split point (relay FinishUpdater only).
        /// </summary>
        void ShowRelaySplitTime(string splitPointName, int splitPointOrder, string category, int leg, int teamPosition, string teamName, int resultTime, int difference, int personId, string personName, int personResult, int personPosition, int personDifference, long eventTimeStamp);

        /// <summary>
        /// Shows a relay leg finish or change-over event (relay FinishUpdater only).
        /// </summary>
        void ShowRelayResultEvent(string timePoint, string category, string team, string person, string legTime, string legDifference, string legPosition, string time, string difference, string position, RelayEventListViewItem.EventState state, int checkingStatus, int personId, long eventTimeStamp);

        /// <summary>
        /// Invokes the ShowFollowUpResults() in FormResultsMains
        /// </summary>
        /// <param name="formattedResults">Formatted results.</param>
        /// <param name="highlightStart">Start index of the highlighted text.</param>
        /// <param name="highlightLength">Length of the highlighted text.</param>
        /// <param name="hasFinished">Whether the person has finished.</param>
        void ShowFollowUpResults(string formattedResults, int highlightStart, int highlightLength, bool hasFinished);

        void WriteException(string msg, Exception e);
    }
}
