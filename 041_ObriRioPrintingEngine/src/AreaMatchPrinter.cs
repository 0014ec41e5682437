/*
 * Builds the area match printout and a matching text file in one pass. The public Print puts the
 * competition header and the current clock time into the page header, writes the file header, then
 * picks a title based on results.Results and passes control to the private Print. That method adds
 * a bold title, wraps the body in an HTML pre section and calls PrintResults. PrintResults emits
 * one row per area and, depending on the Competitors and CompetitorsPoints flags, competitor rows
 * built by PrintCompetitor. Each row goes to the print handler as column objects and to the
 * FilePrinter as fixed-width text, and that text is collected into fileOutput.
 */
using System;
using System.Drawing;

using ObriRio.AreaMatch;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Prints Area match results
    /// </summary>
    public static class AreaMatchPrinter
    {
        /// <summary>
        /// Prints Area match results.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="competition"></param>
        /// <param name="handler"></param>
        /// <param name="log"></param>
        /// <param name="filePath">path to the output file</param>
        /// <param name="removeHtmlTags">True=don't add html tags to printed text</param>
        /// <param name="fileOutput">Output file in string.</param>
        public static void Print(AreaMatchManager results, Competition competition, IPrintHandler handler, ILogProvider log,
            string filePath, Boolean removeHtmlTags, out String fileOutput)
        {
            // The out parameter is assigned before the early return so the caller gets an empty
            // string when no file printer can be created.
            fileOutput = "";
            FilePrinter fileP = FilePrinter.Create(filePath, "Alueottelu", handler, removeHtmlTags);
            // A null FilePrinter ends the call before anything is added to the handler, so neither
            // the page header nor any rows are produced.
            if (fileP == null)
            {
                return;
            }
            PrintElement element = new PrintElement();
            String s = PrintHandler.FormatPrintHeader(competition);
            // The header element splits the line: the formatted competition header takes the 0–70
            // span and the clock time is right-aligned in 70–100.
            element.AddText(s, 0, 70);
            // The time is read once here, so every page header shows when the printout was built,
            // not when each page is printed.
            String time = String.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
            element.AddText(time, StringAlignment.Far, 70, 100);
            handler.SetHeader(element);
            fileP.WriteHeader(competition);

            try
            {
                // The title depends only on results.Results: the first text is used when results
                // exist and the second when only participants are listed.
                String header = "Alueottelun tulokset";
                if (!results.Results)
                {
                    header = "Alueottelun osallistujat";
                }
                Print(results, handler, fileP, header, ref fileOutput);
                // Close gets false on success and true from the catch block. Exceptions are logged
                // only when a log provider is given and are not rethrown, so the caller cannot
                // tell a failed print from a good one.
                fileP.Close(false);
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.FireLog("AreaMatchPrinter::Print(): " + ex.Message);
                }
                fileP.Close(true);
            }
        }

        /// <summary>
        /// Print the results
        /// </summary>
        /// <param name="results"></param>
        /// <param name="handler"></param>
        /// <param name="filePrinter"></param>
        /// <param name="header"></param>
        /// <param name="fileOutput">Output file in string.</param>
        private static void Print(AreaMatchManager results, IPrintHandler handler, FilePrinter filePrinter,
            String header, ref String fileOutput)
        {
            // The title is followed by an EndPrintObject, and a second EndPrintObject after the
            // body closes the result section.
            BoldHeaderPrintObject h = new BoldHeaderPrintObject(header, false, handler.PrintMedia, false);
            handler.AddPrintObject(h);
            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

            // fileOutput is replaced by the title text, then the text of all result rows is
            // appended; only the rows sit inside the HTML pre section.
            fileOutput = filePrinter.WriteTitle(header, 0);
            filePrinter.StartHtmlPreSection();
            fileOutput += PrintResults(results, handler, filePrinter, handler.PrintMedia);
            filePrinter.EndHtmlPreSection();
            handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
        }

        /// <summary>
        /// Write results to file and print them.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="handler"></param>
        /// <param name="filePrinter"></param>
        /// <param name="printMedia"></param>
        /// <returns></returns>
        private static String PrintResults(AreaMatchManager results, IPrintHandler handler, FilePrinter filePrinter,
            PrintMedias printMedia)
        {
            // s collects the text returned by every filePrinter.Write call. first is the style
            // flag passed to both the printed area row and the file row.
            String s = "";
            Boolean first = true;

            foreach (Area ar in results.Content)
            {
                String s1 = "";
                ColumnPrinter[] cols = new ColumnPrinter[4];
                String pos = "";
                // An area gets a position only when it has points and results are shown, so
                // zero-point areas have an empty position cell. The points cell is empty whenever
                // Results is false.
                if (ar.Points > 0 && results.Results)
                {
                    pos = Utilities.FormatPosition(ar.Position, "-");
                }
                cols[0] = new ColumnPrinter(pos, 0, 5, 1, StringAlignment.Far, printMedia);
                // Text rows are 50 characters wide: the position is right-aligned in 5 plus a
                // space, the name is left-aligned in 40, and the points are right-aligned in 4. A
                // name longer than 40 characters is not cut and pushes the points column to the
                // right.
                s1 += String.Format("{0,5} ", pos);

                cols[1] = new ColumnPrinter(ar.Name, 6, 60, 1, StringAlignment.Near, printMedia);
                s1 += String.Format("{0,-40}", ar.Name);

                cols[2] = new ColumnPrinter("", 100, 100, 1, StringAlignment.Far, printMedia);
                String sp = "";
                if (results.Results)
                {
                    sp = ar.Points.ToString();
                }
                cols[3] = new ColumnPrinter(sp, 61, 70, 1, StringAlignment.Far, printMedia);
                s1 += String.Format("{0,4}", sp);
                // The area row object is kept in mCol so that each competitor line below can call
                // IncreaseSamePageCount on it, counting those lines together with the area row.
                StyleMultiColumnPrintObject mCol = new StyleMultiColumnPrintObject(cols, false, first);
                handler.AddPrintObject(mCol);
                s += filePrinter.Write(s1, first);

                // first flips once per area only when no competitor lines follow. With competitor
                // lines shown, every area row is passed true.
                if (!results.Competitors && !results.CompetitorsPoints)
                {
                    first = !first;
                }
                if (results.Competitors || results.CompetitorsPoints)
                {
                    // Competitor lines follow the order of MatchCategories, so they are grouped by
                    // category. A category missing from an area's dictionaries is skipped for that
                    // area.
                    foreach (Category cat in results.MatchCategories)
                    {
                        // With both flags set, the best competitors are printed with points and
                        // then the rest without points. With only Competitors, all competitors are
                        // printed without points. With only CompetitorsPoints, only the best
                        // competitors are printed, with points.
                        if (results.Competitors && results.CompetitorsPoints)
                        {
                            if (ar.BestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper p in ar.BestCompetitors[cat])
                                {
                                    s1 = PrintCompetitor(cat, p, true, handler, printMedia);
                                    s += filePrinter.Write(s1, false);
                                    mCol.IncreaseSamePageCount();
                                }
                            }
                            if (ar.RestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper p in ar.RestCompetitors[cat])
                                {
                                    s1 = PrintCompetitor(cat, p, false, handler, printMedia);
                                    s += filePrinter.Write(s1, false);
                                    mCol.IncreaseSamePageCount();
                                }
                            }
                        }
                        else if (results.Competitors)
                        {
                            if (ar.BestCompetitors.ContainsKey(cat))
                            {
                                foreach(PersonPointsWrapper p in ar.AllCompetitors[cat])
                                {
                                    s1 = PrintCompetitor(cat, p, false, handler, printMedia);
                                    s += filePrinter.Write(s1, false);
                                    mCol.IncreaseSamePageCount();
                                }
                            }
                        }
                        else if (results.CompetitorsPoints)
                        {
                            if (ar.BestCompetitors.ContainsKey(cat))
                            {
                                foreach (PersonPointsWrapper pointsPers in ar.BestCompetitors[cat])
                                {
                                    s1 = PrintCompetitor(cat, pointsPers, true, handler, printMedia);
                                    s += filePrinter.Write(s1, false);
                                    mCol.IncreaseSamePageCount();
                                }
                            }
                        }
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Print single competitor data.
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="p"></param>
        /// <param name="printPoints"></param>
        /// <param name="handler"></param>
        /// <param name="printMedia"></param>
        /// <returns></returns>
        private static String PrintCompetitor(Category cat, PersonPointsWrapper p, Boolean printPoints,
             IPrintHandler handler, PrintMedias printMedia)
        {
            // Builds a competitor line that matches the area row width: a blank 5-character cell
            // plus a space, the category name in 7, the person name in 33 and the points in 4,
            // which totals 6+7+33+4 = 50. The printed points column spans 61–70, the same span as
            // the area points.
            String s;
            ColumnPrinter[] cols = new ColumnPrinter[4];
            cols[0] = new ColumnPrinter("", 0, 5, 1, StringAlignment.Far, printMedia);
            s = String.Format("{0,5} ", "");

            cols[1] = new ColumnPrinter(cat.Name, 6, 16, 1, StringAlignment.Near, printMedia);
            s += String.Format("{0,-7}", cat.Name);

            cols[2] = new ColumnPrinter(p.Person.Name, 17, 60, 1,
                StringAlignment.Near, printMedia);
            s += String.Format("{0,-33}", p.Person.Name);

            String sp = "";
            // Points appear only when they are requested and above zero, so a best competitor with
            // 0 points shows an empty cell.
            if (printPoints && p.Points > 0)
            {
                sp = p.Points.ToString();
            }
            cols[3] = new ColumnPrinter(sp, 61, 70, 1, StringAlignment.Far, printMedia);
            s += String.Format("{0,4}", sp);

            // Competitor rows are always added with the style flag false, whatever flag their area
            // row used.
            handler.AddPrintObject(new StyleMultiColumnPrintObject(cols, false, false));
            return s;
        }
    }
}
