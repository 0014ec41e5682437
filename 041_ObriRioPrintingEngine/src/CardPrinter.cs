/*
 * Writes one row of a card count table: a category name followed by own, loan, missing and total
 * card counts, each already formatted as text by the caller. Printer output splits the row into
 * five equal 20-percent columns with the counts right-aligned. HTML output emits one table row
 * with the same split, opening the tr in the first cell and closing it in the last.
 */
namespace ObriRio.PrintingEngine
{
    using ObriRio.DataAccessLayer;
    using System.Windows.Forms;
    using System.Drawing;
    public class CardPrinter : IPrintable
    {
        private string catName = "";
        private string ownCards = "0";
        private string loanCards = "0";
        private string missingCards = "0";
        private string totalCards = "0";
        PrintMedias media;

        public CardPrinter(string catName, string ownCards, string loanCards, string missingCards, string totalCards, PrintMedias media)
        {
            this.catName = catName;
            this.ownCards = ownCards;
            this.loanCards = loanCards;
            this.missingCards = missingCards;
            this.totalCards = totalCards;
            this.media = media;
        }

        public string PrintText()
        {
            return "";
        }

        public string Print(PrintElement element)
        {
            switch (this.media)
            {
                case PrintMedias.EPrinter:
                    element.AddText(catName, 0, 20);
                    element.AddText(ownCards.ToString(), StringAlignment.Far, 20, 40);
                    element.AddText(loanCards.ToString(), StringAlignment.Far, 40, 60);
                    element.AddText(missingCards.ToString(), StringAlignment.Far, 60, 80);
                    element.AddText(totalCards.ToString(), StringAlignment.Far, 80, 100);
                    break;
                case PrintMedias.EHtml:
                    // Only the category name is HTML-encoded; the counts are inserted as given.
                    element.AddText("<tr>\r\n<td>" + System.Net.WebUtility.HtmlEncode(catName) + "</td>", 0, 20);
                    element.AddText("<td class=\"aright\">" + ownCards.ToString() + "</td>", 20, 40);
                    element.AddText("<td class=\"aright\">" + loanCards.ToString() + "</td>", 40, 60);
                    element.AddText("<td class=\"aright\">" + missingCards.ToString() + "</td>", 60, 80);
                    element.AddText("<td class=\"aright\">" + totalCards.ToString() + "</td>\r\n</tr>", 80, 100);
                    break;
            }
           
            return "";
        }
    }
}
