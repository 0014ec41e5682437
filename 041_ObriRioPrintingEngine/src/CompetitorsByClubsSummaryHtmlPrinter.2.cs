/*
 * Writes a single totals line for a competitors-by-club summary into a PrintElement. It holds four
 * values: the total label, competitor count, loan card count and fee. Each is added only when the
 * language-specific layout enables it, and it is padded to that layout's width. Both PrintText and
 * Print return an empty string; the output only goes through element.AddText.
 */
using System;
using System.Collections.Generic;
using ObriRio.LanguageHandler;
using ObriRio.CommunicationClasses;
using System.Drawing.Printing;
using ObriRio.DataAccessLayer;
using ObriRio.AreaMatch;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;
using ObriRio.DanishClubMatch;
using ObriRio.GoldenCompass;

namespace ObriRio.PrintingEngine
{
	public class CompetitorsByClubsSummaryHtmlPrinter : IPrintable
	{
		private string totalText;
		private int competitors;
		private int loanCards;
		private double fee;
		private Dictionary<string, Dictionary<int, int[]>> printLayouts;
		private string language;
		
		public CompetitorsByClubsSummaryHtmlPrinter(string totalText, int competitors, int loanCards, double fee,
			Dictionary<string, Dictionary<int, int[]>> printLayouts, string language)
		{
			this.totalText = totalText;
			this.competitors = competitors;
			this.loanCards = loanCards;
			this.fee = fee;
			this.printLayouts = printLayouts;
			this.language = language;
		}

		public string PrintText()
		{
			return "";
		}

		public string Print(PrintElement element)
		{
			string strLoanCards = "";
			// A loan card count of zero prints as blank rather than "0".
			if (loanCards > 0)
			{
				strLoanCards = loanCards.ToString();
			}
			string strTotal = "";
			string format = "";
			// The layout key is the fixed prefix plus the language, and a missing key throws
			// KeyNotFoundException. Entries 1 to 4 each hold {enabled, width}. For example, {1, 6}
			// builds "{0,6} ", so 42 becomes "    42 "; a negative width left-aligns instead.
			Dictionary<int, int[]> layout = printLayouts["ECompetitorsByClubsSummaryHtml_" + language];
			
			if (layout[1][0] > 0)
			{
				format = "{0," + layout[1][1] + "} ";
				strTotal = strTotal + (String.Format(format, totalText));
			}
			if (layout[2][0] > 0)
			{
				format = "{0," + layout[2][1] + "} ";
				strTotal = strTotal + (String.Format(format, competitors));
			}
			if (layout[3][0] > 0)
			{
				format = "{0," + layout[3][1] + "} ";
				strTotal = strTotal + (String.Format(format, strLoanCards));
			}
			if (layout[4][0] > 0)
			{
				format = "{0," + layout[4][1] + "} ";
				strTotal = strTotal + (String.Format(format, fee.ToString()));
			}
			strTotal += "\n";
			// The line is added with arguments 0 and 100, the same values ReceiptPrinter passes
			// for its full-width lines.
			element.AddText(strTotal, 0, 100);
			return "";
		}

	}

}
