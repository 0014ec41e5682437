/*
 * Prints MTB enduro final results both as print objects on an IPrintHandler and as file output
 * through FilePrinter, and also returns the file text in fileOutput. Print sets the page header
 * and writes the file header and links. It then prints one merged "general" category built from
 * several named categories, followed by each category listed for individual printing. Every
 * category goes through PrintCategory, which ranks runners with FinalResultsCalculator and writes
 * one row per result plus a status summary. Runners with the unchecked status are left out
 * throughout, and an exception is logged and closes the file with true instead of false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.CalculationManager.Individual;
using ObriRio.UtilityClasses;
using System.Drawing;

namespace ObriRio.PrintingEngine
{
    public static class MTBEnduroFinalResultsPrinter
    {
        /// <summary>
        /// A checking status of 0 marks a runner who is left out of every result list.
        /// </summary>
        private const int UncheckedStatus = 0;

        public static void Print(CategoryPrints[] catsToPrint, ILogProvider log, IPrintHandler handler,
            Competition competition,
            IEnumerable<string> categoryNamesWhichBelongToGeneralClass,
            string generalCategoryName, 
            IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually,
            string title, string filePath, bool requireNewPage, bool removeHtmlTags, out string fileOutput)
        {
            fileOutput = "";
            PrintMedias media = handler.PrintMedia;
            // A null FilePrinter ends the print before anything is queued on the handler; the
            // timing accuracy is read from the competition before that check.
            FilePrinter filePrinter = FilePrinter.Create(filePath, title, handler, removeHtmlTags);
            int timingAccuracy = (int)competition.GetTimingAccuracy();

            if (filePrinter == null)
            {
                return;
            }

            try
            {

                PrintElement printEl = new PrintElement(null);
                string header = PrintHandler.FormatPrintHeader(competition);

                printEl.AddText(header, 0, 70);
                string footer = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                printEl.AddText(footer, StringAlignment.Far, 70, 100);
                handler.SetHeader(printEl);

                filePrinter.WriteHeader(competition);

                // Links are written in print order: the general category first, then the
                // individual ones, the same order in which they receive category indexes 1, 2, 3
                // and so on.
                List<string> categoryNames = new List<string>() { generalCategoryName };
                categoryNames.AddRange(categoryNamesWhichAreToBePrintedIndividually);
                filePrinter.WriteLinks(categoryNames);

                // The general category has to run first because it takes index 1, which
                // PrintCategory never forces onto a new page.
                PrintGeneralCategory(catsToPrint, categoryNamesWhichBelongToGeneralClass, generalCategoryName, handler, filePrinter, timingAccuracy, requireNewPage, ref fileOutput);
                PrintIndividualCategories(catsToPrint, categoryNamesWhichAreToBePrintedIndividually, handler, filePrinter, timingAccuracy, requireNewPage, ref fileOutput);

                filePrinter.Close(false);
            }
            catch (Exception ex)
            {
                // Logging is optional; without a log the error is only reflected in closing the
                // file with true.
                if (log != null)
                {
                    log.FireLog("MTBEnduroFinalResultsPrinter::Print(): " + ex.Message);
                }
                filePrinter.Close(true);
            }
        }

        private static void PrintIndividualCategories(CategoryPrints[] catsToPrint,
            IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually,
            IPrintHandler handler, FilePrinter filePrinter, int timingAccuracy, bool requireNewPage, ref string fileOutput)
        {
            FinalResultsCalculator calculator = new FinalResultsCalculator(null);
            // Starts at 2 because index 1 belongs to the general category.
            int categoryIndex = 2;

            foreach (string catName in categoryNamesWhichAreToBePrintedIndividually)
            {
                // Names are matched ignoring case. A name with no matching CategoryPrints is
                // skipped without using up an index, so with names A, B and C and only A and C
                // present, they get indexes 2 and 3.
                CategoryPrints cat = catsToPrint.FirstOrDefault(c => c.Name.Equals(catName, StringComparison.InvariantCultureIgnoreCase));
                if (cat == null)
                {
                    continue;
                }
                var runners = cat.GetAll().Where(p => p.CheckingStatus != UncheckedStatus);
                // The empty dictionary makes PrintCategory fall back to this category's own name
                // in the category column.
                PrintCategory(cat.Name, calculator.CalculateFinalResults(runners.ToList()), handler, new Dictionary<int, string>(), filePrinter, timingAccuracy, requireNewPage, categoryIndex++, ref fileOutput);
            }
        }

        private static void PrintGeneralCategory(CategoryPrints[] catsToPrint, IEnumerable<string> categoryNamesWhichBelongToGeneralClass,
            string generalCategoryName, IPrintHandler handler, FilePrinter filePrinter, int timingAccuracy, bool requireNewPage, ref string fileOutput)
        {
            // Collects every category whose name appears in the general list, comparing with
            // ordinal case-insensitive matching.
            var generalCats = catsToPrint.Where(cat => categoryNamesWhichBelongToGeneralClass.Any(name => name.Equals(cat.Name, StringComparison.OrdinalIgnoreCase)));
            var catsById = new Dictionary<int, string>();
            var runners = new List<Person>();

            foreach (CategoryPrints cat in generalCats)
            {
                // Maps category id to name so each runner in the merged list can show their own
                // category. Dictionary.Add throws on a repeated CategoryId, which ends the print
                // through the catch in Print.
                catsById.Add(cat.CategoryId, cat.Name);
                runners.AddRange(cat.GetAll().Where(p => p.CheckingStatus != UncheckedStatus));
            }

            FinalResultsCalculator calculator = new FinalResultsCalculator(null);
            // All runners of the member categories are ranked together as one result list.
            PrintCategory(generalCategoryName, calculator.CalculateFinalResults(runners), handler, catsById, filePrinter, timingAccuracy, requireNewPage, 1, ref fileOutput);
        }

        private static void PrintCategory(string categoryName, IEnumerable<PersonFinalResult> results, IPrintHandler handler,
            IDictionary<int, string> categoriesById, FilePrinter filePrinter, int timingAccuracy, bool requireNewPage, int categoryIndex, ref string fileOutput)
        {
            // Both layouts are looked up by the class name plus a suffix. In each, keys 1–7 are
            // the fields, and each array gives the start and end page positions used in the
            // ColumnPrinter calls below.
            Dictionary<int, int[]> layout = handler.PrintLayouts[typeof(MTBEnduroFinalResultsPrinter).Name + "_fi"];
            Dictionary<int, int[]> htmlLayout = handler.PrintLayouts[typeof(MTBEnduroFinalResultsPrinter).Name + "Html_fi"];
            
            // Only categories after the first honour requireNewPage.
            var print = new BoldHeaderPrintObject(categoryName, false, handler.PrintMedia, categoryIndex > 1 ? requireNewPage : false);

            handler.AddPrintObject(print);
            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
            // Every object added after the header increases that header's same-page count,
            // including each result row below.
            print.IncreaseSamePageCount();

            fileOutput += filePrinter.WriteTitle(categoryName, categoryIndex);
            filePrinter.StartHtmlPreSection();
            // Printer columns always use EPrinter media; the file line is built separately with
            // HtmlFormat from htmlLayout.
            PrintMedias media = PrintMedias.EPrinter;
            bool backgroundColorFlag = false;

            foreach (var res in results)
            {
                string htmlLine = "";
                var columns = new ColumnPrinter[7];
                
                string position = ObriRio.UtilityClasses.Utilities.FormatPosition(res.Position, "- ");
                columns[0] = new ColumnPrinter(position, layout[1][0], layout[1][1], 1, StringAlignment.Far, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 1, position);

                string compNo = "";
                // A competition number of zero or less prints as an empty field.
                if (res.Person.CompNo > 0)
                {
                    compNo = res.Person.CompNo.ToString();
                }
                
                columns[1] = new ColumnPrinter(compNo, layout[2][0], layout[2][1], 1, StringAlignment.Far, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 2, compNo);

                string name = res.Person.Name;
                columns[2] = new ColumnPrinter(name, layout[3][0], layout[3][1], 1, StringAlignment.Near, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 3, name);

                string club = res.Person.Club;
                columns[3] = new ColumnPrinter(club, layout[4][0], layout[4][1], 1, StringAlignment.Near, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 4, club);

                string categoryText;
                // In the general category, runners show their own category name; for individual
                // categories, or an id that is not in the dictionary, the printed category name is
                // used.
                if (!categoriesById.TryGetValue(res.Person.CategoryId, out categoryText))
                {
                    categoryText = categoryName;
                }
                columns[4] = new ColumnPrinter(categoryText, layout[5][0], layout[5][1], 1, StringAlignment.Far, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 5, categoryText);

            	string time = "";
            	// Ok and OverTime runners show their result time at the competition's accuracy;
            	// any other status shows the handler's status text instead.
            	if (OkStatus(res.Person.CheckingStatus))
				{
					time = ObriRio.UtilityClasses.Utilities.GetTime(res.Person.ResultTime, timingAccuracy, false);
				}
				else
				{
					time = handler.GetPersonStatusText(res.Person.CheckingStatus, 0);
				}
                
				columns[5] = new ColumnPrinter(time, layout[6][0], layout[6][1], 1, StringAlignment.Far, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 6, time);

                string behind = ObriRio.UtilityClasses.Utilities.FormatBehindLeader(res.BehindBest, timingAccuracy);
                columns[6] = new ColumnPrinter(behind, layout[7][0], layout[7][1], 1, StringAlignment.Far, media);
                htmlLine += ObriRio.UtilityClasses.Utilities.HtmlFormat(htmlLayout, 7, behind);

                handler.AddPrintObject(new StyleMultiColumnPrintObject(columns, false, backgroundColorFlag));
                fileOutput += filePrinter.Write(htmlLine, backgroundColorFlag);
                print.IncreaseSamePageCount();
                // Alternates the background flag from row to row in both outputs.
                backgroundColorFlag = !backgroundColorFlag;
            }

            fileOutput += filePrinter.AddEmptyLine();

            handler.AddPrintObject(new EmptyPrintObject());
            print.IncreaseSamePageCount();

            // The summary counts, over the printed results, those not marked DidNotStart, the
            // non-finishers and the disqualified. Unchecked runners were filtered out earlier, so
            // they count in none of these.
            string summaryLine = string.Format(handler.GetString("STARTED_DNF_DISQ2.Text"),
                                    results.Count(r => r.Person.CheckingStatus != (int)ECheckingStatus.DidNotStart),
                                    results.Count(r => r.Person.CheckingStatus == (int)ECheckingStatus.NonFinisher),
                                    results.Count(r => r.Person.CheckingStatus == (int)ECheckingStatus.Disqualified));

            fileOutput += filePrinter.Write(summaryLine);

            handler.AddPrintObject(new HeaderPrintObject(summaryLine, false, 5, 100, handler.PrintMedia));
            print.IncreaseSamePageCount();

            handler.AddPrintObject(new EndPrintObject(false, media));
            print.IncreaseSamePageCount();

            fileOutput += filePrinter.AddEmptyLine();
            filePrinter.EndHtmlPreSection();
        }

        /// <summary>
        /// True only for Ok and OverTime, the statuses whose result time is printed.
        /// </summary>
        private static bool OkStatus(int checkingStatus)
        {
            if (checkingStatus == (int)ECheckingStatus.Ok || checkingStatus == (int)ECheckingStatus.OverTime)
            {
                return true;
            }
			return false;
        }
    }
}
