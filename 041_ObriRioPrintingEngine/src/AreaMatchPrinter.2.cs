/*
 * Prints an area match table twice over: as print objects queued on the handler and as fixed-width
 * text written through a FilePrinter and returned in fileOutput. The public Print creates the file
 * printer, sets the page header, writes the file header, picks a title and calls the private
 * Print. The private Print adds the title and wraps the rows from PrintResults in an HTML pre
 * section. PrintResults emits one row per area and, depending on the Competitors and
 * CompetitorsPoints flags, competitor rows from PrintCompetitor beneath it. Each row is both
 * queued and written, so both outputs follow the same order.
 */
using System;
using System.Text;
using System.Drawing;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.AreaMatch;


namespace ObriRio.PrintingEngine
{
    public static class AreaMatchPrinter
    {
        public static void Print(AreaMatchManager results, Competition competition, IPrintHandler handler, ILogProvider log, string filePath, bool removeHtmlTags, out string fileOutput)
        {
            // Assigned first so the out parameter already holds a value on the early return below.
            fileOutput = "";
            PrintMedias media = handler.PrintMedia;
            FilePrinter filePrinter = FilePrinter.Create(filePath, "Alueottelu", handler, removeHtmlTags);
            if (filePrinter == null)
            {
                // error will be handled by the caller
                return;
            }

            // create header for PDF output 
            PrintElement header = new PrintElement(null);
            string s = PrintHandler.FormatPrintHeader(competition);
            // The page header is split in two: the competition text fills columns 0 to 70, and the
            // clock time is right-aligned in 70 to 100.
            header.AddText(s, 0, 70);
            s = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
            header.AddText(s, StringAlignment.Far, 70, 100);
            handler.SetHeader(header);
            filePrinter.WriteHeader(competition);

            try
            {
                // Which of the two fixed titles is used depends only on results.Results.
                string m = "Alueottelun tulokset";
                if (!results.Results)
                {
                    m = "Alueottelun osallistujat";
                }
                Print(results, handler, filePrinter, m, out fileOutput);

                // close print helper
                filePrinter.Close(false);
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.FireLog("AreaMatchPrinter::Print(): " + ex.Message);
                }
                // A failure is logged when a log is given and then swallowed rather than rethrown;
                // the file printer is closed with true here and with false on success.
                filePrinter.Close(true);
            }
        }

        private static void Print(AreaMatchManager results, IPrintHandler handler, FilePrinter filePrinter, string header, out string fileOutput)
        {
            // The title is followed by an end object, and a second end object follows the rows in
            // the private Print.
            BoldHeaderPrintObject bpo = new BoldHeaderPrintObject(header, false, handler.PrintMedia, false);
            handler.AddPrintObject(bpo);
            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

            // The returned text starts with the written title, and every row's text is appended
            // after it.
            fileOutput = filePrinter.WriteTitle(header, 0);
            filePrinter.StartHtmlPreSection();
            fileOutput += PrintResults(results, handler, filePrinter, handler.PrintMedia);
            filePrinter.EndHtmlPreSection();

            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
        }

        private static string PrintResults(AreaMatchManager results, IPrintHandler handler, FilePrinter filePrinter, PrintMedias printMedia)
        {
            string fileOutput = "";

            // Starts true, so the first area row is shaded.
            bool printGrey = true;

            string posStr;
            foreach (Area ar in results.Content)
            {
                string lineStr = "";

                ColumnPrinter[] cols = new ColumnPrinter[4];
                posStr = "";

                // A position is shown only for areas with points when results are printed; an area
                // with zero points gets a blank position.
                if (ar.Points > 0 && results.Results)
                {
                    posStr = Utilities.FormatPosition(ar.Position, "-");
                }
                cols[0] = new ColumnPrinter(posStr, 0, 5, 1, StringAlignment.Far, printMedia);
                // Text row layout is a 5-wide right-aligned position plus a space, the name
                // left-aligned in 40, then points right-aligned in 4. PrintCompetitor uses 6 + 7 +
                // 33 + 4 characters, so both kinds of row put the points in the same columns.
                lineStr += string.Format("{0,5} ", posStr);

                cols[1] = new ColumnPrinter(ar.Name, 6, 60, 1, StringAlignment.Near, printMedia);
                lineStr += string.Format("{0,-40}", ar.Name);

                // Column 2 is queued with empty text at 100 to 100, so the print row still has
                // four columns.
                cols[2] = new ColumnPrinter("", 100, 100, 1, StringAlignment.Far, printMedia);
                // place for club shortname

                string s = "";
                if (results.Results)
                {
                    s = ar.Points.ToString();
                }
                cols[3] = new ColumnPrinter(s, 61, 70, 1, StringAlignment.Far, printMedia);
                lineStr += string.Format("{0,4}", s);

                StyleMultiColumnPrintObject smcpo = new StyleMultiColumnPrintObject(cols, false, printGrey);
                handler.AddPrintObject(smcpo);
                fileOutput += filePrinter.Write(lineStr, printGrey);

                // Shading alternates between area rows only when no competitor lines follow; when
                // competitor lines are printed, every area row stays shaded.
                if (results.Competitors == false && results.CompetitorsPoints == false)
                {
                    printGrey = !printGrey;
                }

                if (results.Competitors || results.CompetitorsPoints)
                {
                    // Categories are visited in MatchCategories order, and each area's competitor
                    // lists are looked up by category.
                    foreach (Category cat in results.MatchCategories)
                    {
                        // With both flags set, the best competitors are printed with their points,
                        // followed by the rest without points.
                        if (results.Competitors && results.CompetitorsPoints)
                        {
                            if (ar.BestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper ppw in ar.BestCompetitors[cat])
                                {
                                    lineStr = PrintCompetitor(cat, ppw, true, handler, printMedia);
                                    fileOutput += filePrinter.Write(lineStr, false);
                                    // Each competitor line is also counted on the area row's print
                                    // object, and its text is written unshaded.
                                    smcpo.IncreaseSamePageCount();
                                }
                            }
                            if (ar.RestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper ppw in ar.RestCompetitors[cat])
                                {
                                    lineStr = PrintCompetitor(cat, ppw, false, handler, printMedia);
                                    fileOutput += filePrinter.Write(lineStr, false);
                                    smcpo.IncreaseSamePageCount();
                                }
                            }
                        }
                        else if (results.Competitors)
                        {
                            // With only Competitors set, entries from AllCompetitors are printed
                            // without points, but only for categories that also have a
                            // BestCompetitors entry.
                            if (ar.BestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper ppw in ar.AllCompetitors[cat])
                                {
                                    lineStr = PrintCompetitor(cat, ppw, false, handler, printMedia);
                                    fileOutput += filePrinter.Write(lineStr, false);
                                    smcpo.IncreaseSamePageCount();
                                }
                            }
                        }
                        else if (results.CompetitorsPoints)
                        {
                            // With only CompetitorsPoints set, only the best competitors are
                            // printed, with points.
                            if (ar.BestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper ppw in ar.BestCompetitors[cat])
                                {
                                    lineStr = PrintCompetitor(cat, ppw, true, handler, printMedia);
                                    fileOutput += filePrinter.Write(lineStr, false);
                                    smcpo.IncreaseSamePageCount();
                                }
                            }
                        }
                    }
                }
            }
            return fileOutput;
        }

        /// <summary>
        /// Builds one competitor row, queues it on the handler and returns its fixed-width text;
        /// the position column is always blank.
        /// </summary>
        static string PrintCompetitor(Category cat, PersonPointsWrapper p, bool printPoints, IPrintHandler handler, PrintMedias printMedia)
        {
            string lineStr = "";
            string numStr;
            ColumnPrinter[] cols = new ColumnPrinter[4];

            numStr = "";
            cols[0] = new ColumnPrinter(numStr, 0, 5, 1, StringAlignment.Far, printMedia);
            lineStr = string.Format("{0,5} ", "");

            cols[1] = new ColumnPrinter(cat.Name, 6, 16, 1, StringAlignment.Near, printMedia);
            lineStr += string.Format("{0,-7}", cat.Name);

            cols[2] = new ColumnPrinter(p.Person.Name, 17, 60, 1, StringAlignment.Near, printMedia);
            lineStr += string.Format("{0,-33}", p.Person.Name);

            numStr = "";
            // Points are shown only when requested and positive, so a zero score prints as blank.
            if (printPoints && p.Points > 0)
            {
                numStr = p.Points.ToString();
            }
            cols[3] = new ColumnPrinter(numStr, 61, 70, 1, StringAlignment.Far, printMedia);
            lineStr += string.Format("{0,4}", numStr);

            StyleMultiColumnPrintObject smcpo = new StyleMultiColumnPrintObject(cols, false, false);
            handler.AddPrintObject(smcpo);
            return lineStr;
        }
    }
}
