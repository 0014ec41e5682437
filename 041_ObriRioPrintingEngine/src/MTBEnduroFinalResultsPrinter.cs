/*
 * Prints final results as one general ranking, built by pooling several categories, followed by a
 * list of categories printed one by one. Every row goes both to the print handler and, as
 * HTML-formatted cells, to a FilePrinter. Print sets the page header and writes the file header
 * and links. It reads which category names belong where from specially named keys in the print
 * layouts, then prints the general ranking with index 1 and each individual category with indexes
 * from 2 upward. All categories pass through PrintCategory, which builds the same seven columns
 * for both outputs. PrintCategory also appends to the shared ref string fileOutput.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using System.IO;
using ObriRio.GoldenCompass;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.PrintingEngine
{
    public static class MTBEnduroFinalResultsPrinter
    {
        /// <summary>
        /// Any exception inside the try is logged, when a log is given, and the file printer is
        /// closed with true instead of false. Because each PrintCategory call first assigns its
        /// title to fileOutput, the out value ends up holding only the last printed category's
        /// text.
        /// </summary>
        public static void Print(CategoryPrints[] catsToPrint, ILogProvider log, IPrintHandler handler, Competition competition, string title, string filePath, bool requireNewPage, bool removeHtmlTags, out string fileOutput)
        {
            fileOutput = "";

            var printMedia = handler.PrintMedia;

            var filePrinter = FilePrinter.Create(filePath, title, handler, removeHtmlTags);
            var timingAccuracy = (int)competition.GetTimingAccuracy();            
            // When no file printer can be created, nothing is printed and fileOutput stays empty.
            if (filePrinter == null) return;

            try
            {
                var headerElement = new PrintElement(null);
                var headerString = PrintHandler.FormatPrintHeader(competition);
                headerElement.AddText(headerString, 0, 70);
                // The clock text is taken once, when Print runs, so every page header shows the
                // same time.
                var clockTime = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                headerElement.AddText(clockTime, StringAlignment.Far, 70, 100);
                handler.SetHeader(headerElement);

                filePrinter.WriteHeader(competition);

                // The boolean result is ignored. If the first layout key is missing or duplicated,
                // both lists are empty and generalCategoryName is "". If only the second key
                // fails, the general list and name are already filled and the individual list
                // stays empty.
                var dummyResult = ResolveMtbEnduroCategories(out var categoryNamesWhichBelongToGeneralClass, out var categoryNamesWhichAreToBePrintedIndividually, out var generalCategoryName, handler.PrintLayouts);

                // The link order matches the print order: the general name comes first, then the
                // individual names in the order they appear in the layout key.
                var links = new List<string> { generalCategoryName };
                links.AddRange(categoryNamesWhichAreToBePrintedIndividually);
                filePrinter.WriteLinks(links);

                // The general ranking must come first because it uses index 1. Only headers with
                // an index above 1 can force a new page.
                PrintGeneralCategory(catsToPrint, categoryNamesWhichBelongToGeneralClass, generalCategoryName, handler, filePrinter, timingAccuracy, requireNewPage, ref fileOutput);
                PrintIndividualCategories(catsToPrint, categoryNamesWhichAreToBePrintedIndividually, handler, filePrinter, timingAccuracy, requireNewPage, ref fileOutput);                
                filePrinter.Close(false);
            }
            catch (Exception ex)
            {
                if (log != null) log.FireLog("MTBEnduroFinalResultsPrinter::Print(): " + ex.Message);
                filePrinter.Close(true);
            }
        }

        /// <summary>
        /// Names are matched case-insensitively, and the first matching category wins. Names with
        /// no matching category are skipped without a message, and the index advances only for
        /// categories actually printed. An empty id map is passed, so the category column of each
        /// row shows the category's own name.
        /// </summary>
        private static void PrintIndividualCategories(CategoryPrints[] catsToPrint, IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually, IPrintHandler handler, FilePrinter filePrinter, int timingAccuracy, bool requireNewPage, ref string fileOutput)
        {
            var fp = new FinalResultsCalculator(null);
            var categoryIndex = 2;

            foreach (var catName in categoryNamesWhichAreToBePrintedIndividually)
            {
                var category = catsToPrint.FirstOrDefault(cat => cat.Name.Equals(catName, StringComparison.InvariantCultureIgnoreCase));
                if (category != null)
                {
                    // Persons whose CheckingStatus is 0 are left out of both the ranking and the
                    // footer counts.
                    var validPersons = category.GetAll().Where(p => p.CheckingStatus != 0).ToList();
                    PrintCategory(category.Name, fp.CalculateFinalResults(validPersons), handler, new Dictionary<int, string>(), filePrinter, timingAccuracy, requireNewPage, categoryIndex++, ref fileOutput);
                }
            }
        }

        /// <summary>
        /// All persons from every matching category are pooled and ranked in one calculator call.
        /// For example, categories Elite and Sport become one list ordered across both. Two
        /// matching categories with the same CategoryId make Dictionary.Add throw, which aborts the
        /// whole print through the catch in Print.
        /// </summary>
        private static void PrintGeneralCategory(CategoryPrints[] catsToPrint, IEnumerable<string> categoryNamesWhichBelongToGeneralClass, string generalCategoryName, IPrintHandler handler, FilePrinter filePrinter, int timingAccuracy, bool requireNewPage, ref string fileOutput)
        {
            var categories = catsToPrint.Where(cat => categoryNamesWhichBelongToGeneralClass.Any(name => name.Equals(cat.Name, StringComparison.OrdinalIgnoreCase)));
            var categoriesById = new Dictionary<int, string>();
            var validPersonsFromRelevantCategories = new List<Person>();

            foreach (var category in categories)
            {
                categoriesById.Add(category.CategoryId, category.Name);
                validPersonsFromRelevantCategories.AddRange(category.GetAll().Where(p => p.CheckingStatus != 0));
            }

            var fp = new FinalResultsCalculator(null);
            PrintCategory(generalCategoryName, fp.CalculateFinalResults(validPersonsFromRelevantCategories), handler, categoriesById, filePrinter, timingAccuracy, requireNewPage, 1, ref fileOutput);
        }

        /// <summary>
        /// Both layout names must exist in handler.PrintLayouts, or the indexer throws. Each layout
        /// needs entries 1 to 7, one per column, and each entry's first two values are passed to
        /// the column printer.
        /// </summary>
        private static void PrintCategory(string categoryName, IEnumerable<PersonFinalResult> results, IPrintHandler handler, IDictionary<int, string> categoriesById, FilePrinter filePrinter, int timingAccuracy, bool requireNewPage, int categoryIndex, ref string fileOutput)
        {
            var printLayout = handler.PrintLayouts["MTBEnduroFinalResultsPrinter_fi"];
            var printLayoutHtml = handler.PrintLayouts["MTBEnduroFinalResultsPrinterHtml_fi"];

            var headerPrintObject = new BoldHeaderPrintObject(categoryName, false, handler.PrintMedia, categoryIndex > 1 && requireNewPage);
            handler.AddPrintObject(headerPrintObject);
            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
            // The header's same-page count is raised once for each print object added after it:
            // the first end marker, every row, the empty line, the footer and the final end
            // marker.
            headerPrintObject.IncreaseSamePageCount();
            
            // This assignment replaces whatever fileOutput held before; everything later in the
            // method appends to it.
            fileOutput = filePrinter.WriteTitle(categoryName, categoryIndex);
            filePrinter.StartHtmlPreSection();
            
            // Row columns and the closing end marker use EPrinter. The header and the first end
            // marker use handler.PrintMedia instead.
            var printMedia = PrintMedias.EPrinter;
            
            var greyAlternate = false;

            foreach (var res in results)
            {
                var fileOutputLine = "";

                var colPrinters = new ColumnPrinter[7];

                var position = Utilities.FormatPosition(res.Position, "- ");
                colPrinters[0] = new ColumnPrinter(position, printLayout[1][0], printLayout[1][1], 1, StringAlignment.Far, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 1, position);

                var compNumber = "";
                // A CompNo of 0 or below leaves the number column blank.
                if (res.Person.CompNo > 0)
                    compNumber = res.Person.CompNo.ToString();
                colPrinters[1] = new ColumnPrinter(compNumber, printLayout[2][0], printLayout[2][1], 1, StringAlignment.Far, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 2, compNumber);

                var name = res.Person.Name;
                colPrinters[2] = new ColumnPrinter(name, printLayout[3][0], printLayout[3][1], 1, StringAlignment.Near, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 3, name);

                var club = res.Person.Club;
                colPrinters[3] = new ColumnPrinter(club, printLayout[4][0], printLayout[4][1], 1, StringAlignment.Near, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 4, club);

                // In the general ranking this shows each rider's own category. Individual prints
                // pass an empty map, and any unmapped CategoryId also falls back to the heading's
                // category name.
                if (!categoriesById.TryGetValue(res.Person.CategoryId, out var category)) category = categoryName;
                colPrinters[4] = new ColumnPrinter(category, printLayout[5][0], printLayout[5][1], 1, StringAlignment.Far, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 5, category);

                var resultTime = "";
                // Only Ok and OkAfterCorrection show a time; every other status shows the
                // handler's status text in the time column.
                if (OkStatus(res.Person.CheckingStatus))
                {
                    resultTime = Utilities.GetTime(res.Person.ResultTime, timingAccuracy, false);
                }
                else
                {
                    resultTime = handler.GetPersonStatusText(res.Person.CheckingStatus, 0);                    
                }
                colPrinters[5] = new ColumnPrinter(resultTime, printLayout[6][0], printLayout[6][1], 1, StringAlignment.Far, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 6, resultTime);

                var behindBest = Utilities.FormatBehindLeader(res.BehindBest, timingAccuracy);
                colPrinters[6] = new ColumnPrinter(behindBest, printLayout[7][0], printLayout[7][1], 1, StringAlignment.Far, printMedia);
                fileOutputLine += Utilities.HtmlFormat(printLayoutHtml, 7, behindBest);

                handler.AddPrintObject(new StyleMultiColumnPrintObject(colPrinters, false, greyAlternate));
                fileOutput += filePrinter.Write(fileOutputLine, greyAlternate);

                headerPrintObject.IncreaseSamePageCount();
                // The flag starts false, so the first row is not grey and rows alternate after
                // that, in the print and the file alike.
                greyAlternate = !greyAlternate;
            }

            fileOutput += filePrinter.AddEmptyLine();
            handler.AddPrintObject(new EmptyPrintObject());
            headerPrintObject.IncreaseSamePageCount();

            // Started counts every listed person who is not DidNotStart. Only persons with a
            // nonzero CheckingStatus reach this point.
            var footerStr = string.Format(
                handler.GetString("STARTED_DNF_DISQ2.Text"),
                results.Count(r => r.Person.CheckingStatus != Person.CHECKING_STATUS_NOT_STARTED),
                results.Count(r => r.Person.CheckingStatus == Person.CHECKING_STATUS_DNF),
                results.Count(r => r.Person.CheckingStatus == Person.CHECKING_STATUS_DISQ)
            );
            fileOutput += filePrinter.Write(footerStr);
            handler.AddPrintObject(new HeaderPrintObject(footerStr, false, 5, 100, handler.PrintMedia));
            headerPrintObject.IncreaseSamePageCount();

            handler.AddPrintObject(new EndPrintObject(false, printMedia));
            headerPrintObject.IncreaseSamePageCount();

            fileOutput += filePrinter.AddEmptyLine();
            filePrinter.EndHtmlPreSection();
        }

        private static bool OkStatus(int checkingStatus)
        {
            if (checkingStatus == Person.CHECKING_STATUS_OK || checkingStatus == Person.CHECKING_STATUS_DISQ_PROPOSAL)
                return true;

            return false;
        }

        /// <summary>
        /// The names are read from the dictionary keys themselves, not from their values. For
        /// example, the key "CategoryNamesWhichBelongToGeneralClass:Elite,Sport" gives
        /// ["Elite","Sport"] and the general name "Elite". Single throws when zero or several keys
        /// start with the prefix, and the catch turns that into false. Names are not trimmed, so
        /// "Elite, Sport" yields " Sport" with a leading space.
        /// </summary>
        public static bool ResolveMtbEnduroCategories(out List<string> categoryNamesWhichBelongToGeneralClass, out List<string> categoryNamesWhichAreToBePrintedIndividually, out string generalCategoryName, Dictionary<string, Dictionary<int, int[]>> printLayoutItems)
        {
            categoryNamesWhichBelongToGeneralClass = new List<string>();
            categoryNamesWhichAreToBePrintedIndividually = new List<string>();
            generalCategoryName = "";

            try
            {
                var categoryNamesWhichBelongToGeneralClassKvKey = printLayoutItems.Single(i => i.Key.StartsWith("CategoryNamesWhichBelongToGeneralClass")).Key;
                var nameString = categoryNamesWhichBelongToGeneralClassKvKey.Replace("CategoryNamesWhichBelongToGeneralClass:", "");
                var names = nameString.Split(',');
                categoryNamesWhichBelongToGeneralClass = names.ToList();
                //get the first above as the overall total categoryname for finalresults
                generalCategoryName = categoryNamesWhichBelongToGeneralClass.First();

                var categoryNamesWhichAreToBePrintedIndividuallyKvKey = printLayoutItems.Single(i => i.Key.StartsWith("CategoryNamesWhichAreToBePrintedIndividually")).Key;
                nameString = categoryNamesWhichAreToBePrintedIndividuallyKvKey.Replace("CategoryNamesWhichAreToBePrintedIndividually:", "");
                names = nameString.Split(',');
                categoryNamesWhichAreToBePrintedIndividually = names.ToList();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
