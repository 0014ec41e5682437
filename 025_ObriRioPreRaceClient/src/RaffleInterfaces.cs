using System.Collections;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Status of the raffle (is passed as RaffleStatusRequest)
    /// </summary>
    public enum RaffleStatus { stop, error, exclamation, information, hide, unhide, exception }
    
    /// <summary>
    /// E carries the exception and e the event data; the two parameters differ only by case.
    /// </summary>
    public delegate void ReadingProgress(System.Exception E, ReadingEventArgs e);
    public delegate void OcadReadingProgress(System.Exception E, OcadReadingEventArgs e);
    public delegate void RaffleStatusRequest(RaffleStatus status, string text);
    /// <summary>
    /// personOrder is passed by ref, so the handler may replace the whole list; callers should read
    /// it again after the call.
    /// </summary>
    public delegate void ShowRaffleOrderChangeForm(ref ArrayList personOrder, string catName, bool showInOkButton);
    public delegate void ShowRaffleOrderChangeForm2(ref ArrayList personOrder, string catName, bool showInOkButton, ref ArrayList fixedCompetitors, int fixedPosition, bool fixedCompetitorsOrderIsAsc);

    public delegate void GetConfirmation(string text);

    /// <summary>
    /// If the teams were raffled with no teamcompnos from before this interface will be called if the user still wants to continue. 
    /// </summary>
    public interface ITeamCompNoRafflerObserver
    {
        /// <param name="errors">A message describing what was wrong.</param>
        /// <returns>True if the raffling should be continued.</returns>
        bool Continue(string errors);
    }
}
