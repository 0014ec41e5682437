/*
 * Declares the callbacks that card-reading code uses to consult the main program. These cover
 * choosing or confirming the person behind a card, checking and selecting competitors in the list,
 * passing read events on, asking for print preferences and fetching the person of another leg.
 */
using System.Linq;

namespace ObriRio.FinishClient
{
    /// <summary>
    /// Handler signature for card reader events that carry CardReaderEventArgs.
    /// </summary>
    public delegate void CardReaderEventHandler(object sender, CardReaderEventArgs e);

    /// <summary>
    /// PrintSplitTimes has the same signature as in IDbWriteObserver, so one class implementing
    /// both interfaces can satisfy both with a single method.
    /// </summary>
    public interface ICardReadObserver
    {
        /// <summary>
        /// Asks from the main program is it OK to switch the person by the card. When couldNotDetermineCard is
        /// true, there has been a problem with the card and a dialog should be opened asking for confirmation
        /// from the user. The main part can not offer any choices when couldNotDetermineCard was false.
        /// </summary>
        /// <param name="emitFields">Emit fields used for this competition. Used here so that they don't have to be read once again</param>
        /// <remarks>
        /// In a few cases null may be given back as an answer, it means "Unknown".
        /// Also a new person content is given back instead of null as an answer, if the person should be changed.
        /// </remarks>
        ObriRio.CalculationManager.PersonContent GetRightPerson(bool couldNotDetermineCard, string[] emitFields);
        
        /// <summary>
        /// Asks do the list box contain the given competitor
        /// </summary>
        bool ListboxContains(CompetitorInfo competitor, bool selectItem);
        
        /// <summary>
        /// Gets message from thread timer about a card being read.
        /// </summary>
        void ThreadEvent(ReadingEventArgs args, bool beginInvoke);
        
        /// <summary>
        /// Asks from the main window should the split times be printed.
        /// </summary>
        void PrintSplitTimes(out CardReaderControl.EPrintingPreferences print, out bool errorsToPaper);
        
        bool UseNewContent();
        
        /// <summary>
        /// Gets the content of another leg, depending on the given competitor.
        /// </summary>
        ObriRio.CalculationManager.PersonContent GetPersonOfAnotherLeg(DataAccessLayer.Person competitor, string[] emitFields);
    }
}
