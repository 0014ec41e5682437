/*
 * Holds the options for a results print as settable properties and has no logic of its own.
 * BestCount and PersonStatusToPrint start at -1. The text properties start empty, except
 * LayoutNameStart, which starts as "ObriRio". PrintStatusLine starts true, and every other flag
 * starts false.
 */
namespace ObriRio.PrintingEngine
{
	public class ResultsPrinterSettings
	{
		public bool IncludePrintTimeInHtmlPrint { get; set; }

		/// <summary>
		/// Defaulting to -1 rather than 0 means an unset value can be told apart from zero.
		/// </summary>
		public int BestCount { get; set; } = -1;

		public int PersonStatusToPrint
		{
			get; set;
		} = -1;

		public bool AwardedOnly { get; set; }

		public bool PageBreakAfterEachCategory { get; set; }

		public string FilePath
		{
			get; set;
		} = "";

		public bool FirstNameFirst
		{
			get; set;
		}

		public bool LongClubNames
		{
			get; set;
		}

		public bool IncludeDns
		{
			get; set;
		}

		public bool AreaResults
		{
			get; set;
		}

		public int HighlightPersonId
		{
			get; set;
		}

		public string TitleForHtmlPrint
		{
			get; set;
		} = "";

		public string TitleForHtmlPrintResource
		{
			get; set;
		} = "";

		public bool Combined
		{
			get; set;
		}

		public string LayoutNameStart
		{
			get; set;
		} = "ObriRio";

		public bool IncludeOutsidersInResults
		{
			get; set;
		}

		public bool OnlyOutsiders
		{
			get; set;
		}

		public bool ExcludeOutsidersCompletely
		{
			get; set;
		}

		public string OutsidersText
		{
			get; set;
		} = "";

		public bool PrintNumberOfCompetitorsSummaryLine
		{
			get; set;
		}

		public bool PrintStatusLine
		{
			get; set;
		} = true;

		public bool PrintDetailedOpenStatusLine
		{
			get; set;
		}

		public bool ShowReadyForAwards
		{
			get; set;
		}
	}
}
