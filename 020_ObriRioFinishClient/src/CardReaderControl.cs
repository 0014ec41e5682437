/*
 * The finish line's card reader control. This piece holds what the card reading classes share
 * through the control: the lock that orders card handling, the printing preference the observers
 * hand back from PrintSplitTimes, the settings enums the main form sets, and the one-letter status
 * shown in front of a confirmed competitor in the reading list.
 */
using System.Windows.Forms;

namespace ObriRio.FinishClient
{
	public partial class CardReaderControl : UserControl
	{
		/// <summary>
		/// Shared by everything that handles a read card; DataHandler waits on it before handling
		/// the next card so that readings are processed one at a time.
		/// </summary>
		public static readonly object commonLockObject = new object();

		/// <summary>
		/// What to print for a read card: PunchesPrinter prints only for PRINT_RECEIPT_PRINT and
		/// DatabaseWriter prints split times only for PRINT_FULL_PRINT; anything else prints nothing.
		/// </summary>
		public enum EPrintingPreferences
		{
			PRINT_NO_PRINT,
			PRINT_RECEIPT_PRINT,
			PRINT_FULL_PRINT
		}

		/// <summary>
		/// When the user is asked for an explanation after a card is read.
		/// </summary>
		public enum EQueryExplanation
		{
			Always,
			Never,
			NotOK
		}

		/// <summary>
		/// Whether a read card is handled without the user, and whether penalties are then applied.
		/// </summary>
		public enum EAutomaticCardReading
		{
			NonAutomatic,
			AutomaticWithPenalty,
			AutomaticWithoutPenalty
		}

		/// <summary>
		/// One letter for the competitor's status, shown as "(X) compNo name" in the reading list.
		/// </summary>
		public static char GetStatusChar(CompetitorInfo.Status status)
		{
			switch (status)
			{
				case CompetitorInfo.Status.EOk:
					return 'O';
				case CompetitorInfo.Status.EDisq:
					return 'D';
				case CompetitorInfo.Status.EDnf:
					return 'N';
				case CompetitorInfo.Status.EDisqProposal:
					return 'P';
				default:
					return 'E';
			}
		}
	}
}
