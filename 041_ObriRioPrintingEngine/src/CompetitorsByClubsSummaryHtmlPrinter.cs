/*
 * Builds one fixed-width totals line for a competitors-by-club list, made of a label, the entrant
 * count, rented cards and the fee. Print picks a per-language layout, appends each enabled column
 * padded to its configured width, and passes the line to the print element. Both methods return an
 * empty string.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.PrintingEngine
{
    public class CompetitorsByClubsSummaryHtmlPrinter : IPrintable
    {
        #region private variables

        string totalText;

        int competitors;

        int loanCards;

        double fee;

        Dictionary<string, Dictionary<int, int[]>> printLayouts;

        string language;
        #endregion

        #region Constructor

        public CompetitorsByClubsSummaryHtmlPrinter(string totalText, int competitors, int loanCards, double fee, Dictionary<string, Dictionary<int, int[]>> printLayouts, string language)
        {
            this.totalText = totalText;
            this.competitors = competitors;
            this.loanCards = loanCards;
            this.fee = fee;
            this.printLayouts = printLayouts;
            this.language = language;
        }

        #endregion

        #region IPrintable Members

        public string PrintText()
        {
            return "";
        }

        #endregion

        #region IPrintable Members

        public string Print(PrintElement element)
        {
            string cardsText = "";

            // Zero rented cards leave an empty but still padded cell instead of printing 0.
            if (this.loanCards > 0)
            {
                cardsText = this.loanCards.ToString();
            }

            string summaryLine = "";
            string textToPrint = "";
            // The layout key joins a fixed prefix with the language, and a missing key makes the
            // dictionary indexer throw KeyNotFoundException. Entries 1 to 4 must exist, each using
            // [0] as an on switch and [1] as the column width.
            Dictionary<int, int[]> elements = printLayouts["ECompetitorsByClubsSummaryHtml_" + language];

            // Total text
            if (elements[1][0] > 0)
            {
                // The width goes into a composite format such as "{0,6} ", where a positive width
                // right-aligns and a negative one left-aligns, so 42 becomes "    42 ".
                textToPrint = "{0," + elements[1][1].ToString() + "} ";
                summaryLine += String.Format(textToPrint, this.totalText);
            }

            // Number of competitors
            if (elements[2][0] > 0)
            {
                textToPrint = "{0," + elements[2][1].ToString() + "} ";
                summaryLine += String.Format(textToPrint, this.competitors);
            }

            // Loan cards total
            if (elements[3][0] > 0)
            {
                textToPrint = "{0," + elements[3][1].ToString() + "} ";
                summaryLine += String.Format(textToPrint, cardsText);
            }

            // Amount
            if (elements[4][0] > 0)
            {
                textToPrint = "{0," + elements[4][1].ToString() + "} ";
                // The fee uses default double formatting under the current culture.
                summaryLine += String.Format(textToPrint, this.fee.ToString());
            }

            summaryLine += "\n";


            element.AddText(summaryLine, 0, 100);
           
            return "";
        }

        #endregion
    }
}
