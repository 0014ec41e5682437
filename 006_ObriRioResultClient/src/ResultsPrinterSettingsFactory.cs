/*
 * Builds the ResultsPrinterSettings that PrintHandler.PrintResults takes for the multiday result
 * kinds of PrintObject. The options come from the user's PrintSettings. The kind picks the layout:
 * total results use the "EFinalResults" layouts, and the two final + total kinds use
 * "ECombinedPlusFinalResults" and "ECombinedPlusFinalResultsSimple", for which ResultsPrinter adds
 * the day results columns. As in the other PrintObject branches, the file path is passed only
 * for file and HTML output.
 */
using ObriRio.PrintingEngine;

namespace ObriRio.ResultClient
{
	internal static class ResultsPrinterSettingsFactory
	{
		public static ResultsPrinterSettings Create(PrintObject.Prints print, PrintSettings settings)
		{
			string filePath = "";
			if (settings.PrintType == PrintObject.PRINT_TYPE_FILE || settings.PrintType == PrintObject.PRINT_TYPE_HTML)
				filePath = settings.FilePath;

			ResultsPrinterSettings printerSettings = new ResultsPrinterSettings
			{
				FilePath = filePath,
				FirstNameFirst = settings.firstNameFirst,
				LongClubNames = settings.longClubNames,
				PageBreakAfterEachCategory = settings.requireNewPage,
				IncludeDns = settings.includeDns,
				ShowReadyForAwards = settings.showReadyForAwards,
				IncludeOutsidersInResults = settings.includeOutsiderInResults,
				OutsidersText = settings.outsidersText,
				Combined = settings.combined,
				IncludePrintTimeInHtmlPrint = settings.TimeToHtmlPrint
			};

			switch (print)
			{
				case PrintObject.Prints.EMultiDayAndFinalResults:
					printerSettings.LayoutNameStart = "ECombinedPlusFinalResults";
					printerSettings.TitleForHtmlPrintResource = "TOTAL_RESULTS.Text";
					break;
				case PrintObject.Prints.EMultiDayAndFinalResultsSimple:
					printerSettings.LayoutNameStart = "ECombinedPlusFinalResultsSimple";
					printerSettings.TitleForHtmlPrintResource = "TOTAL_RESULTS.Text";
					break;
				default:
					printerSettings.LayoutNameStart = "EFinalResults";
					printerSettings.TitleForHtmlPrintResource = "TOTAL_RESULTS.Text";
					break;
			}
			return printerSettings;
		}
	}
}
